/*
 * Serves as the base for the view models. It provides property change notification, a
 * ControlsEnabled flag, and an event through which a view model asks for all controls to be
 * enabled or disabled. GlobalControlsAvailabilityChanged is the receiving side, and it sets
 * ControlsEnabled. The class also checks the shared connection and shows the standard error boxes.
 */
using LDDC.GUI.Delegates;
using LDDC.Helpers;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LDDC.GUI.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event GlobalControlsAvailabilityChanged GlobalControlsAvailabilityRequested;


        private bool controlsEnabled = true;
        public bool ControlsEnabled 
        {
            get
            {
                return controlsEnabled;
            }
            // Notifies only on a real change, so repeated enable or disable requests cause no
            // extra binding updates.
            protected set
            {
                bool prevEnablement = controlsEnabled;
                controlsEnabled = value;

                if (prevEnablement != value)
                {
                    OnPropertyChanged(nameof(ControlsEnabled));
                }
            }
        }

        public void GlobalControlsAvailabilityChanged(bool enabled)
        {
            ControlsEnabled = enabled;
        }

        protected bool IsConnectionEstablished
        {
            get
            {
                // Any state other than Closed counts as established, so an opening or broken
                // connection also passes this check.
                return HConnection.Connection != null && HConnection.Connection.State != System.Data.ConnectionState.Closed;
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// With no subscriber the request does nothing.
        /// </summary>
        protected void RequestGlobalControlsAvailability(bool enabled)
        {
            GlobalControlsAvailabilityRequested?.Invoke(enabled);
        }

        protected void ShowExceptionMessageBox(Exception ex)
        {
            MessageBox.Show(
                ex.Message,
                "Exception",
                MessageBoxButton.OK,
                MessageBoxImage.Hand);
        }

        protected void ShowNotConnectedMessageBox()
        {
            MessageBox.Show("Connection is not established!", "No connection");
        }
    }
}
