/*
 * Holds the progress bar value and text and the status bar message as change-notifying properties,
 * so a bound view updates whenever one is set to a new value; the two Update methods let callers
 * pass a null message or a negative value to mean leave it as it is.
 */
namespace LDDC.GUI.ViewModels
{
    public class AppProgressViewModel : ViewModelBase
    {
        private double progressBarValue;
        private string progressBarText;
        private string statusBarMessage;

        public double ProgressBarValue
        {
            get => progressBarValue;
            set
            {
                var valChanged = progressBarValue != value;
                progressBarValue = value;
                if (valChanged) OnPropertyChanged();
            }
        }

        public string ProgressBarText
        {
            get => progressBarText;
            set
            {
                var valChanged = progressBarText != value;
                progressBarText = value;
                if (valChanged) OnPropertyChanged();
            }
        }

        public string StatusBarMessage
        {
            get => statusBarMessage;
            set
            {
                var valChanged = statusBarMessage != value;
                statusBarMessage = value;
                if (valChanged) OnPropertyChanged();
            }
        }

        public void UpdateStatusBarMessage(string text)
            => StatusBarMessage = text ?? StatusBarMessage;

        public void UpdateProgressBarValue(int value)
        {
            if (value > -1)
                ProgressBarValue = value;
        }
    }
}
