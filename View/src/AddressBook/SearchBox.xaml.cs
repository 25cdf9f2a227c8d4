using System.Windows.Controls;

namespace View.AddressBook
{
    /// <summary>
    /// The search field of the contact lists (address book, group pickers, meeting-room managers).
    /// </summary>
    public partial class SearchBox : UserControl
    {
        public event TextChangedEventHandler TextChanged;
        public event TextChangedEventHandler SearchTextChanged;

        public SearchBox()
        {
            InitializeComponent();
        }

        public string SearchText
        {
            get { return tbSearch.Text; }
            set { tbSearch.Text = value; }
        }

        private void TbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
            SearchTextChanged?.Invoke(this, e);
        }
    }
}
