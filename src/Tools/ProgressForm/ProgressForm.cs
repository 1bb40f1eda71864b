/*
 * View model for the progress window. It holds the progress value and percentage text that the
 * window binds to, a title label, and a cancel flag that long-running code can poll. Progress is
 * set either directly through incresment or by adding step to start on each IncresmentByStep call.
 * Both pump the Windows Forms message loop so the window repaints while the work runs on the same
 * thread.
 */
using System;

using System.Windows.Input;

using TaldaTix.Models.MVVM;


namespace TaldaTix.Tools.ProgressForm;
using Forms = System.Windows.Forms;

public class ProgressFormViewModel : BaseViewModel
{
    private double percentageValue = 100;
    /// <summary>
    /// percentage, start and step raise no change notifications, so bindings do not see updates to
    /// them.
    /// </summary>
    public double percentage { get => this.percentageValue; set => this.percentageValue = value; }

    private double startValue;
    public double start { get => this.startValue; set => this.startValue = value; }

    private double stepValue;
    public double step { get => this.stepValue; set => this.stepValue = value; }

    public ICommand MouseDownCommand { get; set; }
    public ICommand CancelCommand { get; set; }


    private bool isCancelled;
    public bool IsCancelled
    {
        get => this.isCancelled;
        set
        {
            this.isCancelled = value;
            this.OnPropertyChanged("IsCancelled");
        }
    }

    private double progressNum;
    public double ProgressNum
    {
        get => this.progressNum;
        set
        {
            this.progressNum = value;
            this.OnPropertyChanged("ProgressNum");
        }
    }

    private string status;
    public string Status
    {
        get => this.status;
        set
        {
            this.status = value;
            this.OnPropertyChanged("Status");
        }
    }

    
    private string assignLabel;
    public string AssignLabel
    {
        get => this.assignLabel;
        set
        {
            this.assignLabel = value;
            this.OnPropertyChanged("AssignLabel");
        }
    }
    public ProgressFormViewModel()
    {
        this.MouseDownCommand = new RelayCommand<frmProgress>(a => this.WindowMouseDown(a));
        this.CancelCommand = new RelayCommand<frmProgress>(a => this.Cancel(a));
    }


    private void WindowMouseDown(frmProgress form)
    {
        form.DragMove();
    }

    /// <summary>
    /// Closing the form also fires the window's Closing handler, which sets the flag a second time.
    /// </summary>
    private void Cancel(frmProgress form)
    {
        this.IsCancelled = true;
        form?.Close();
    }

    public void RequestCancel()
    {
        this.IsCancelled = true;
    }

    public void incresment(double i)
    {
        this.ProgressNum = i;
        // The value is rounded to one decimal place, so 33.333 shows as "33.3%".
        this.Status = Math.Round(this.ProgressNum, 1) + "%";
        Forms.Application.DoEvents();
    }

    public void IncresmentByStep()
    {
        // With start 0 and step 12.5, the calls give 12.5%, 25% and so on, reaching 100% after
        // eight calls.
        this.start += this.step;
        this.ProgressNum = this.start;
        this.Status = Math.Round(this.ProgressNum, 1) + "%";
        Forms.Application.DoEvents();
    }

    public void setTitle(string title)
    {
        this.AssignLabel = title;
    }
}
