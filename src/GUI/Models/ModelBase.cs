/*
 * Base for models that raise PropertyChanged; the calling member's name is used when no name is
 * passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LDDC.GUI.Models
{
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
