using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ZU = EvnoTec.ZaldeLix.Internal.PropertyInspector;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The quick properties pane, also used for the rollover tooltips: the object types with their
    /// subtypes, the general settings, and the properties chosen for the selected type.
    /// </summary>
    public partial class QuickPropertyControl : UserControl
    {
        #region Fields and construction

        /// <summary>
        /// The object type lists of the kind shown, of every loaded file: the main file first, then
        /// the partial files in the order it lists them.
        /// </summary>
        private readonly List<ObjectTypeCollection> mAllObjectTypes = new List<ObjectTypeCollection>();

        public QuickPropertyControl()
        {
            InitializeComponent();

            editObjectTypeListButton.Content = LocalResources.GetString("ID_CUI4020");
            generalGroupBox.Header = LocalResources.GetString("IDS_QuickPropertyGeneral");
            Resources["overriddenText"] = LocalResources.GetString("IDS_ObjectTypeOverridden");
        }

        #endregion

        #region Properties

        /// <summary>
        /// The object type collection edited: the quick properties or the rollover tooltips of the
        /// selected node's menu group.
        /// </summary>
        internal ObjectTypeCollection CurrentObjects { get; set; }

        /// <summary>
        /// The object types of the selected node, which the tree shows.
        /// </summary>
        internal ObjectTypeCollection CurrentObjectTree { get; set; }

        #endregion

        #region Object type lists

        /// <summary>
        /// Gathers the object types of all loaded files: the rollover tooltip lists when
        /// forRolloverTooltips, the quick property lists otherwise.
        /// </summary>
        internal void populateFromAllCuiFiles(bool forRolloverTooltips)
        {
            mAllObjectTypes.Clear();
            foreach (Document document in Document.Documents)
            {
                MenuGroup menuGroup = document.CUIFile?.MenuGroup;
                if (null != menuGroup)
                {
                    mAllObjectTypes.Add(forRolloverTooltips ? menuGroup.RolloverTooltipObjectTypes : menuGroup.QuickPropertiesObjectTypes);
                }
            }
        }

        /// <summary>
        /// Reads the object type lists of all loaded files again: the rollover tooltip lists when
        /// rolloverTooltips, the quick property lists otherwise.
        /// </summary>
        internal void resetAllLoadedCUIsObjectTypeList(bool rolloverTooltips)
        {
            populateFromAllCuiFiles(rolloverTooltips);
        }

        /// <summary>
        /// Marks the types of the collection that other files override: a file loaded after it
        /// (a partial file after the main file) that holds the class overrides the type, and one
        /// that holds the class with a subtype of the same GUID overrides that subtype. So the
        /// search for a picked entity's type (MainWindow) passes over an overridden entry to the
        /// later file's.
        /// </summary>
        internal void updateObjectTypeCollectionTreeForOverrides(ObjectTypeCollection objectTypes)
        {
            List<ObjectTypeCollection> laterLists = mAllObjectTypes.SkipWhile(l => l != objectTypes).Skip(1).ToList();
            foreach (ObjectType objectType in objectTypes)
            {
                List<ObjectType> laterTypes = laterLists.Select(l => l.FindWithName(objectType.ClassName)).Where(t => null != t).ToList();
                objectType.isOverridden = laterTypes.Count > 0;
                foreach (ObjectSubtype objectSubtype in objectType.SubtypeList)
                {
                    objectSubtype.isOverridden = laterTypes.Any(t => t.SubtypeList.Any(s => s.GUID == objectSubtype.GUID));
                }
            }
        }

        /// <summary>
        /// Marks in the tree the types that other files override, for CurrentObjects.
        /// </summary>
        internal void updateObjectTypeCollectionTreeForOverrides()
        {
            updateObjectTypeCollectionTreeForOverrides(CurrentObjects);
        }

        /// <summary>
        /// True when CurrentObjects holds the class.
        /// </summary>
        internal bool isObjectTypeDefined(string className)
        {
            return null != CurrentObjects?.FindWithName(className);
        }

        /// <summary>
        /// True when the class in CurrentObjects has a subtype with that GUID.
        /// </summary>
        internal bool isObjectSubtypeDefined(string className, string subtypeGuid)
        {
            ObjectType objectType = CurrentObjects?.FindWithName(className);
            return null != objectType && objectType.SubtypeList.Any(s => s.GUID == subtypeGuid);
        }

        #endregion

        #region View

        /// <summary>
        /// Rebuilds the object type tree after the collection changed; its items' headers are the
        /// ObjectTypes. The root items are made at once, so they can be selected.
        /// </summary>
        internal void UpdateObjectTypesView()
        {
            entityInfoTreeView.ItemsSource = CurrentObjectTree?.ToList();
            entityInfoTreeView.UpdateLayout();
            displayObjectProperties(null);
        }

        /// <summary>
        /// Shows the general settings of CurrentObjects, which new object types start with.
        /// </summary>
        internal void DisplayGeneralProperties()
        {
            ObjectTypeCollection objectTypes = CurrentObjects;
            generalPanel.Children.Clear();
            foreach (string name in ZU.ObjectPropertyManagerProperties.GeneralProperties)
            {
                CheckBox checkBox = newCheckBox(name, QuickPropertyUtil.isGeneralSettingOn(objectTypes, name));
                checkBox.Click += (sender, e) => setGeneralSetting(objectTypes, name, true == checkBox.IsChecked);
                generalPanel.Children.Add(checkBox);
            }
        }

        /// <summary>
        /// Lists the properties of the type with a check box each; null empties the list.
        /// </summary>
        private void displayObjectProperties(ObjectType objectType)
        {
            propertiesPanel.Children.Clear();
            propertiesGroupBox.Header = objectType?.DisplayName ?? LocalResources.GetString("ID_CUI3460");
            foreach (ObjectProperty property in objectType?.Properties ?? Enumerable.Empty<ObjectProperty>())
            {
                CheckBox checkBox = newCheckBox(property.Name, property.isEnabled);
                checkBox.Click += (sender, e) => property.isEnabled = true == checkBox.IsChecked;
                propertiesPanel.Children.Add(checkBox);
            }
        }

        private static CheckBox newCheckBox(string label, bool isChecked)
        {
            return new CheckBox { Content = label, IsChecked = isChecked, Margin = new Thickness(0, 1, 0, 1) };
        }

        /// <summary>
        /// Records the general setting of the property name in the collection.
        /// </summary>
        private static void setGeneralSetting(ObjectTypeCollection objectTypes, string name, bool isEnabled)
        {
            ObjectProperty setting = objectTypes.GeneralProperties.FirstOrDefault(p => p.Name == name);
            if (null == setting)
            {
                objectTypes.GeneralProperties.Add(new ObjectProperty(name, isEnabled));
            }
            else
            {
                setting.isEnabled = isEnabled;
            }
        }

        #endregion

        #region Event handlers

        private void entityInfoTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            displayObjectProperties(e.NewValue as ObjectType);
        }

        /// <summary>
        /// The window edits CurrentObjects and, on OK, refreshes this pane through MainWindow.
        /// </summary>
        private void editObjectTypeListButtonClicked(object sender, RoutedEventArgs e)
        {
            new EditObjectTypeListWindow(CurrentObjects).ShowDialog();
        }

        #endregion
    }
}
