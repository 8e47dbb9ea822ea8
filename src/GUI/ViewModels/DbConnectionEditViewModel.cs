/*
 * Backs the add/edit dialog for a named database connection. The parameterless constructor sets up
 * add mode; the two-argument one reuses it, switches to edit mode and prefills User Id and Data
 * Source from an existing connection string. The password lives in a plain field fed by the
 * PasswordBox change handler rather than a bound property. GetConnectionString trims the inputs
 * and joins them into a User Id, Password, Data Source string.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LDDC.GUI.Commands;

namespace LDDC.GUI.ViewModels
{
    public class DbConnectionEditViewModel : ViewModelBase
    {
        private const string DataSourceParameter = "Data Source";
        private const string PasswordParameter = "Password";
        private const string UserIdParameter = "User Id";
        private const char EqualCharacter = '=';
        private const char SemicolonCharacter = ';';

        private string password;
        private string connectionName;
        private bool connectionNameValid;
        private string dataSource;
        private string submitButtonText;
        private string userId;
        private Visibility validationVisibility;
        private string windowTitle;

        public DbConnectionEditViewModel(string connectionName, string connectionString)
            : this()
        {
            InitializeParameterInputs(connectionString);

            ConnectionName = connectionName;
            // An existing connection already has a name, so edit mode starts valid and hides the
            // validation message.
            ConnectionNameValid = true;
            SubmitButtonText = "Edit";
            WindowTitle = "Edit Connection";
        }

        public DbConnectionEditViewModel()
        {
            SubmitButtonText = "Add";
            WindowTitle = "Add Connection";
            // connectionNameValid and validationVisibility are not set here, so add mode starts
            // with false and Visibility.Visible, and the validation message shows until a name is
            // typed.
            password = string.Empty;

            ConnectionNameChangedCommand = new ProcedureCommand<TextChangedEventArgs>(OnConnectionNameChangedHandler);
            PasswordChangedCommand = new ProcedureCommand<RoutedEventArgs>(OnPasswordChangedHandler);
        }

        public string ConnectionName
        {
            get => connectionName;
            set
            {
                connectionName = value;
                OnPropertyChanged();
            }
        }

        public bool ConnectionNameValid
        {
            get => connectionNameValid;
            set
            {
                connectionNameValid = value;
                OnPropertyChanged();
                // Hidden rather than Collapsed keeps the message's layout space while the name is
                // valid.
                ValidationVisibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public string DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                OnPropertyChanged();
            }
        }

        public string SubmitButtonText
        {
            get => submitButtonText;
            set
            {
                submitButtonText = value;
                OnPropertyChanged();
            }
        }

        public string UserId
        {
            get => userId;
            set
            {
                userId = value;
                OnPropertyChanged();
            }
        }

        public Visibility ValidationVisibility
        {
            get => validationVisibility;
            set
            {
                validationVisibility = value;
                OnPropertyChanged();
            }
        }

        public string WindowTitle
        {
            get => windowTitle;
            set
            {
                windowTitle = value;
                OnPropertyChanged();
            }
        }

        public ICommand ConnectionNameChangedCommand { get; }

        public ICommand PasswordChangedCommand { get; }

        public string GetConnectionString()
        {
            var sb = new StringBuilder();
            var param = new[] { SemicolonCharacter, ' ' };
            // Trims semicolons and spaces from both ends of each part and writes UserId and
            // DataSource back; UserId " scott; " becomes "scott", giving User
            // Id=scott;Password=pw;Data Source=db.
            UserId = UserId.Trim(param);
            password = password.Trim(param);
            DataSource = DataSource.Trim(param);
            sb.Append(UserIdParameter)
                .Append(EqualCharacter)
                .Append(UserId)
                .Append(SemicolonCharacter)
                .Append(PasswordParameter)
                .Append(EqualCharacter)
                .Append(password)
                .Append(SemicolonCharacter)
                .Append(DataSourceParameter)
                .Append(EqualCharacter)
                .Append(DataSource);

            return sb.ToString();
        }

        private void InitializeParameterInputs(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                return;

            var parameterValues = connectionString.Split(';');
            // Keys are lowercased and values split on the first '=' only, so "Data Source=a=b"
            // maps data source to a=b; every segment needs an '=' and keys must be distinct, or
            // this throws.
            var parameterValueDictionary = parameterValues.ToDictionary(p => p.Split('=')[0].ToLower(),
                p => p.Split(new[] { '=' }, 2)[1]);

            // Lookups use the lowercased constants, so "USER ID=x" also fills UserId.
            if (parameterValueDictionary.TryGetValue(UserIdParameter.ToLower(), out var userIdBuffer))
                UserId = userIdBuffer;

            if (parameterValueDictionary.TryGetValue(DataSourceParameter.ToLower(), out var dataSourceBuffer))
                DataSource = dataSourceBuffer;
        }

        private void OnPasswordChangedHandler(RoutedEventArgs args)
        {
            var source = args.Source as PasswordBox;
            // PasswordBox.Password is not a dependency property, so it cannot be bound and is
            // copied here on each change.
            password = source.Password;
        }

        private void OnConnectionNameChangedHandler(TextChangedEventArgs args)
        {
            var source = args.Source as TextBox;
            // Whitespace-only names count as invalid.
            ConnectionNameValid = !string.IsNullOrWhiteSpace(source.Text);
        }
    }
}
