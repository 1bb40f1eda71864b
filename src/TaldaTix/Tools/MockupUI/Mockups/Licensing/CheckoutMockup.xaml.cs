/*
 * Recomputes a price summary on construction, on each radio change and on each plus or minus
 * click. Calculate reads the radio buttons and the stored unit count, then passes one Totals value
 * by reference through CalculateItem for each of the four check boxes. Every price label is
 * written, but only checked boxes add an item and their price.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Licensing;

public partial class CheckoutMockup : UserControl
{
    private const int KmPerDay = 10;
    private const int KmPerMonth = 100;
    private const int KmPerYear = 500;

    private static readonly DateTime LicenseExpires = new(2026, 10, 28);

    /// <summary>
    /// This is the unit count shared by the click handlers and Calculate. It stays between 1 and 11
    /// while RadioMonths is checked, otherwise between 1 and 5.
    /// </summary>
    private int units = 1;

    public CheckoutMockup()
    {
        InitializeComponent();

        Calculate();
    }

    private void OnRadioChecked(object sender, RoutedEventArgs e)
    {
        Calculate();
    }

    private void OnMinusClick(object sender, RoutedEventArgs e)
    {
        if (units > 1)
            units--;

        Calculate();
    }

    private void OnPlusClick(object sender, RoutedEventArgs e)
    {
        if (units < (RadioMonths.IsChecked == true ? 11 : 5))
            units++;

        Calculate();
    }

    private struct Totals
    {
        public int KmPerUnit;
        public string PeriodText;
        public List<object> Items;
        public int Total;
    }

    private void Calculate()
    {
        // The handlers can run before these named elements exist, so nothing is computed until
        // they are set.
        if (UnitItems == null || RadioYear == null || SliceVertical4 == null)
            return;

        var year = RadioYear.IsChecked == true;
        var months = RadioMonths.IsChecked == true;

        // Leaving the months choice can leave units above 5, so it is cut back here.
        if (months)
            units = Math.Min(units, 11);
        else
            units = Math.Min(units, 5);

        // For example, months with units 3 gives 10 * 3 = 30 per item, while the year choice
        // ignores units and gives 500.
        var kmPerUnit = year
            ? KmPerYear
            : (months ? KmPerDay : KmPerMonth) * units;

        var period = year
            ? BimLanguage.mjt()
            : (months
                ? units != 1
                    ? $"{units}{BimLanguage.mju()}"
                    : BimLanguage.mjv()
                : units != 1
                    ? $"{units}{BimLanguage.mjw()}"
                    : BimLanguage.mjx());

        var todo = new Totals
        {
            KmPerUnit = kmPerUnit,
            PeriodText = period,
            Items = [],
            Total = 0
        };

        UnitsPeriod.Visibility = year
            ? Visibility.Collapsed
            : Visibility.Visible;

        UnitUsage.Text = units.ToString();
        Bs.SetUnit(UnitUsage, months
            ? BimLanguage.mjz()
            : BimLanguage.mjy());

        UnitTitle.Text = months
            ? BimLanguage.mkb()
            : BimLanguage.mka();

        CalculateItem(SliceVertical1, SliceVerticalText1, ref todo);
        CalculateItem(SliceVertical2, SliceVerticalText2, ref todo);
        CalculateItem(SliceVertical3, SliceVerticalText3, ref todo);
        CalculateItem(SliceVertical4, SliceVerticalText4, ref todo);

        UnitItems.ItemsSource = todo.Items;

        UnitTotal.Text = $"{BimLanguage.mkc()}{todo.Total}";
        UnitTotalIncome.Text = $"{BimLanguage.mkc()}{todo.Total}";

        // Outside the year choice, the date shown is LicenseExpires moved forward by units months
        // or years, formatted with the invariant culture.
        TextExipres.Text = year
            ? BimLanguage.mkj()
            : BimLanguage.mkd() + (months
                ? LicenseExpires.AddMonths(units)
                : LicenseExpires.AddYears(units)).ToString(BimLanguage.mke(), System.Globalization.CultureInfo.InvariantCulture);
    }

    private static void CalculateItem(CheckBox checkBox, TextBlock priceText, ref Totals totals)
    {
        priceText.Text = $"{BimLanguage.mkc()}{totals.KmPerUnit}";

        // Unchecked boxes still show their price but add no item and nothing to the total.
        if (checkBox.IsChecked != true)
            return;

        totals.Items.Add(new
        {
            Name = $"{checkBox.Content}{BimLanguage.mkf()}{totals.PeriodText}",
            Value = $"{BimLanguage.mkc()}{totals.KmPerUnit}"
        });

        totals.Total += totals.KmPerUnit;
    }
}
