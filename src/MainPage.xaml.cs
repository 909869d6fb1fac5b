/*
 * Builds the page's data: a view model with 100 generated users whose setters each raise
 * PropertyChanged. It also defines a converter that maps "0"/"1" strings, like User.Approved, to
 * booleans and back.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;

namespace SilverlightApplication14
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            // The view model fills its collection in its constructor, so the rows exist before any
            // binding reads Data.
            this.DataContext = new MainViewModel();
        }
    }

    public class User : INotifyPropertyChanged
    {
        private int id;
        private string userName;
        private DateTime lastLoginDate;
        private bool active;
        private string approved;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }

            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public DateTime LastLoginDate
        {
            get
            {
                return lastLoginDate;
            }

            set
            {
                lastLoginDate = value;
                OnPropertyChanged("LastLoginDate");
            }
        }

        public bool Active
        {
            get
            {
                return active;
            }

            set
            {
                active = value;
                OnPropertyChanged("Active");
            }
        }

        public string Approved
        {
            get
            {
                return approved;
            }

            set
            {
                approved = value;
                OnPropertyChanged("Approved");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, and the name passed matches the
        /// property just set.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Doesn't implement INotifyPropertyChanged, so assigning a new Data collection isn't reported;
    /// item changes inside the collection are reported by ObservableCollection.
    /// </summary>
    public class MainViewModel
    {
        private ObservableCollection<User> data;

        public ObservableCollection<User> Data
        {
            get { return data; }
            set { data = value; }
        }

        public MainViewModel()
        {
            GenerateData(100);
        }

        private void GenerateData(int userCount)
        {
            // For p = 6: Active is true because 6 % 3 == 0, Approved is "0", and LastLoginDate is
            // six days before now.
            this.data = new ObservableCollection<User>(Enumerable.Range(0, userCount)
                .Select(p => new User()
                {
                    Id = p,
                    Active = p % 3 == 0,
                    Approved = (p % 2).ToString(),
                    LastLoginDate = DateTime.Now.AddDays(-p),
                    UserName = "User " + p,
                }).ToList());
        }
    }

    public class NumberToBooleanConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value other than "1" gives true: "0" gives true and "1" gives false. The value
            // must not be null.
            return value.ToString() != "1";
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Debug.WriteLine("Called");    
            // Inverts Convert: "True" gives "0" and "False" gives "1". bool.Parse throws on other
            // text.
            return bool.Parse(value.ToString())?"0":"1";        
           
            
        }
    }
}
