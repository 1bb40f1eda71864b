/*
 * Shows a reminder dialog whose body text is turned into a FlowDocument: on Loaded, MainContent is
 * split into lines, each nonblank line becomes a paragraph, and each paragraph is scanned with one
 * regex for bold, italic and link spans. Clicked links open through the shell. Both buttons close
 * the window with a DialogResult, and the OK path first saves AnnouncementId to the settings when
 * the checkbox is ticked.
 */
using TaldaTix.Controls;
using k;
using TaldaTix.Properties;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace TaldaTix.Tools.RemindModal;

/// <summary>
/// Логика взаимодействия для frmRemindModal.xaml
/// </summary>
public partial class frmRemindModal : BsWindow
{
   public string OkButtonContent { get; set; } = TaldaTix.Language.LanguageModel.Instance.ToolForm.RemindForm.OkButton;
   public string LaterButtonContent { get; set; } = TaldaTix.Language.LanguageModel.Instance.ToolForm.RemindForm.CancelButton;
   public string DontShowAgainText { get; set; } = TaldaTix.Language.LanguageModel.Instance.ToolForm.RemindForm.DontShowAgain;

   public string TitleText { get; set; }
   public string MainContent { get; set; }
   public string AnnouncementId { get; set; }

   public frmRemindModal()
   {
      InitializeComponent();
      Title = TaldaTix.Language.LanguageModel.Instance?.ToolForm?.RemindForm?.Name ?? ObfuscateTable.get().get("frmRemindModalJularinf");
      // Makes the window its own binding source, so bindings in the window read the button texts
      // and other properties above.
      DataContext = this;

      // Parsing waits for Loaded, so a MainContent set after construction is already in place;
      // null or empty content leaves the rich text box untouched.
      Loaded += OnLoaded;
   }

   private void OnLoaded(object sender, RoutedEventArgs e)
   {
      if (!string.IsNullOrEmpty(MainContent))
      {
         LoadFlowDocument(MainContent);
      }
   }


   private void LoadFlowDocument(string content)
   {
      try
      {
         var document = new FlowDocument();
         document.PagePadding = new Thickness(0);
         document.LineHeight = 1.4;

         // Each of the two separators is joined from two looked-up strings; empty segments are
         // kept here and dropped by the whitespace test below.
         var lines = content.Split(new[] { ObfuscateTable.get().get("Remindmodalxmlcs21960") +ObfuscateTable.get().get("Remindmodalxmlcs21961"), ObfuscateTable.get().get("Remindmodalxmlcs21962") + ObfuscateTable.get().get("Remindmodalxmlcs21963") }, StringSplitOptions.None);

         foreach (var line in lines)
         {
            // For example, three segments with a blank middle one give two paragraphs, each with a
            // 12-unit bottom gap.
            if (!string.IsNullOrWhiteSpace(line))
            {
               var paragraph = new Paragraph();
               paragraph.Margin = new Thickness(0, 0, 0, 12);
               paragraph.TextAlignment = TextAlignment.Left;

               ProcessInlineContent(line, paragraph);

               document.Blocks.Add(paragraph);
            }
         }

         MainRichText.Document = document;
      }
      catch (Exception)
      {
         // Any exception while building, including a bad link URI thrown inside
         // ProcessInlineContent, discards the partial result and shows the raw content as one
         // plain paragraph.
         var document = new FlowDocument();
         var paragraph = new Paragraph(new Run(content));
         document.PagePadding = new Thickness(0);
         document.Blocks.Add(paragraph);
         MainRichText.Document = document;
      }
   }

   private void ProcessInlineContent(string text, Paragraph paragraph)
   {
      var boldMarker = ObfuscateTable.get().get("Remindmodalxmlcs21986");
      var italicMarker = ObfuscateTable.get().get("Remindmodalxmlcs21987");
      var urlPattern = ObfuscateTable.get().get("Remindmodalxmlcs21988");

      // The outer parentheses make group 1 the whole alternation, so groups inside the looked-up
      // patterns are numbered from 2; the bold and italic branches read groups 2 and 3 as inner
      // text.
      var combinedPattern = $"({boldMarker}|{italicMarker}|{urlPattern})";
      var regex = new Regex(combinedPattern, RegexOptions.Compiled);

      int lastIndex = 0;
      foreach (Match match in regex.Matches(text))
      {
         // Text between matches stays plain: for text of length 20 with one match at index 5 and
         // length 6, characters 0 to 4 become a Run, lastIndex becomes 11, and characters 11 to 19
         // are added after the loop.
         if (match.Index > lastIndex)
         {
            var normalText = text.Substring(lastIndex, match.Index - lastIndex);
            paragraph.Inlines.Add(new Run(normalText));
         }

         // Links are tested first, so a value starting with a link prefix is never styled as bold
         // or italic.
         if (match.Value.StartsWith(ObfuscateTable.get().get("Remindmodalxmlcs22031")) || match.Value.StartsWith(ObfuscateTable.get().get("Remindmodalxmlcs22032")))
         {
            var hyperlink = new Hyperlink(new Run(match.Value))
            {
               NavigateUri = new Uri(match.Value)
            };
            hyperlink.ToolTip = ObfuscateTable.get().get("Remindmodalxmlcs22036") + match.Value;
            hyperlink.RequestNavigate += OnHyperlinkClick;
            paragraph.Inlines.Add(hyperlink);
         }

         else if (match.Value.StartsWith(ObfuscateTable.get().get("Remindmodalxmlcs22051")) && match.Value.EndsWith(ObfuscateTable.get().get("Remindmodalxmlcs22052")))
         {
            var boldRun = new Run(match.Groups[2].Value)
            {
               FontWeight = FontWeights.Bold
            };
            paragraph.Inlines.Add(boldRun);
         }
         else if (match.Value.StartsWith(ObfuscateTable.get().get("Remindmodalxmlcs22057")) && match.Value.EndsWith(ObfuscateTable.get().get("Remindmodalxmlcs22058")) && !match.Value.StartsWith(ObfuscateTable.get().get("Remindmodalxmlcs22059")))
         {
            var italicRun = new Run(match.Groups[3].Value)
            {
               FontStyle = FontStyles.Italic
            };
            paragraph.Inlines.Add(italicRun);
         }

         lastIndex = match.Index + match.Length;
      }


      if (lastIndex < text.Length)
      {
         var remainingText = text.Substring(lastIndex);
         paragraph.Inlines.Add(new Run(remainingText));
      }
   }

   private void OnHyperlinkClick(object sender, RequestNavigateEventArgs e)
   {
      try
      {
         // UseShellExecute hands the URL to the system's default handler; Handled is set only on
         // success, and a failure shows an error dialog with the URL and exception message.
         Process.Start(new ProcessStartInfo
         {
            FileName = e.Uri.AbsoluteUri,
            UseShellExecute = true
         });
         e.Handled = true;
      }
      catch (Exception ex)
      {
         BsDialog.Error(ObfuscateTable.get().get("Remindmodalxmlcs22097") + e.Uri.AbsoluteUri, ex.Message, null);
      }
   }

   private void OnOkButtonClick(object sender, RoutedEventArgs e)
   {
      // IsChecked is nullable, so only an explicit true saves; the new id replaces any stored one
      // and is persisted before closing.
      if (CheckBoxNever.IsChecked == true)
      {
         Settings.Default.AnnouncementId = AnnouncementId;
         Settings.Default.Save();
      }

      DialogResult = true;
      Close();
   }

   private void OnLaterButtonClick(object sender, RoutedEventArgs e)
   {
      // Returns false without touching the settings.
      DialogResult = false;
      Close();
   }
}
