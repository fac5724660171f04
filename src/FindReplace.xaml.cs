using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class FindReplace : Window
    {
        /// <summary>
        /// The last dialog built; each constructor replaces it.
        /// </summary>
        internal static FindReplace Instance {get; set;} = null;
        /// <summary>
        /// History is static so it outlives each window; the Find tab and the Replace tab share the
        /// find history.
        /// </summary>
        internal static ArrayList PreviousFindRecords { get; set; } = new ArrayList();
        internal static ArrayList PreviousReplaceRecords { get; set; } = new ArrayList();

        internal bool ReplaceAllowed { get; set; }
        internal bool ReadOnly { get; set; }

        #region Constructor
        public FindReplace(bool replace, string commandName, bool readOnly)
        {
            // Set before InitializeComponent so Instance is already this window while the markup
            // loads.
            Instance = this;

            InitializeComponent();

            ReadOnly = readOnly;

            if (replace)
                tabReplace.IsSelected = true;
            else
                tabFind.IsSelected = true;    

            // History has to be loaded before the command name is put in, because initCombo clears
            // Items.
            loadHistory();

            if (!string.IsNullOrEmpty(commandName))
            {
                comboBoxFind.Text = commandName;
                comboBoxFindR.Text = commandName;
                buttonFindCommand.IsEnabled = true;
            }
            else
            {
                // With no command name, the find buttons start disabled.
                buttonFindCommand.IsEnabled = false;
                buttonFind.IsEnabled = false;
                buttonFindR.IsEnabled = false;
            }
        }
        #endregion Constructor

        private void loadHistory()
        {
            initCombo(comboBoxFind, PreviousFindRecords);
            initCombo(comboBoxFindR, PreviousFindRecords);
            initCombo(comboBoxReplace, PreviousReplaceRecords);
        }

        private static void initCombo(ComboBox comboBox, ArrayList recoreds)
        {
            if (comboBox == null)
                return;

            comboBox.Items.Clear();
            // Every record has to be a string; any other type throws InvalidCastException here.
            foreach (string s in recoreds)
            {
                comboBox.Items.Add(s);
            }
        }

        #region Properties
        public string ReplaceText
        {
            get
            {
                return comboBoxReplace.Text;
            }
        }

        public bool IgnoreCase
        {
            get
            {
                return checkBoxIgnoreCase.IsChecked == true;
            }
        }

        /// <summary>
        /// With IgnoreCase the text is lowered using the current culture, so whatever it is
        /// compared against must be lowered the same way.
        /// </summary>
        public string FindText
        {
            get
            {
                if (IgnoreCase)
                    return comboBoxFind?.Text?.ToLower();

                return comboBoxFind?.Text;
            }
        }
        #endregion Properties

        #region Event Handler
        private void buttonCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion Event Handler
    }
}
