/*
 * Builds the property pane's content for one element or one file. ForElement and ForSection fill a
 * bag with PropertySpecs through add, which localizes name and category and drops the set, reset
 * and edit handlers when the bag is not editable. The bag is its own ICustomTypeDescriptor:
 * GetProperties wraps each spec in a SpecDescriptor, which passes get, set and reset to the spec's
 * handlers with the bag as sender. A value that a set handler flags as invalid becomes an
 * exception for the grid to show. Lists display through ListConverter, and a spec with an edit
 * function gets a modal "..." button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The set of PropertySpecs that the property pane shows for one element; their values come
    /// from get, set and reset handlers (PropertySpecEventArgs). The grid sees the specs as the
    /// bag's properties.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// These are resource ids, not display text; add turns them into the category names the
        /// grid groups by.
        /// </summary>
        private const string GeneralCategory = "IDS_PropCategoryGeneral";
        private const string MacroCategory = "IDS_PropCategoryMacro";
        private const string ImagesCategory = "IDS_PropCategoryImages";
        private const string AdvancedCategory = "IDS_PropCategoryAdvanced";

        /// <summary>
        /// False for an element of a read-only file: its properties get no set, reset or edit.
        /// </summary>
        private readonly bool mEditable;

        private PropertyBag(bool editable)
        {
            mEditable = editable;
        }

        internal List<PropertySpec> Properties { get; } = new List<PropertySpec>();

        /// <summary>
        /// The macro the shown element is or runs; null when there is none.
        /// </summary>
        internal MenuMacro Macro { get; private set; }

        #region Properties of the model

        /// <summary>
        /// The properties the element's kind offers; resetMacro is called when a property of the
        /// macro is reset.
        /// </summary>
        internal static PropertyBag ForElement(CustomizationElement element, Action<MenuMacro> resetMacro)
        {
            // Only ReadOnly equal to true makes the bag read-only; a missing section or a null
            // ReadOnly leaves it editable.
            PropertyBag bag = new PropertyBag(true != element.CustomizationSection?.ReadOnly);
            // The element itself when it is a macro, otherwise the macro it points to, if any.
            bag.Macro = element as MenuMacro ?? referencedMacro(element);
            // A workspace entry has no name of its own; its element is renamed in the customize tree.
            if (!(element is MenuMacro || element is WorkspaceElement))
            {
                // A submenu goes by the name of the menu it shows, as in the tree.
                CustomizationElement named = element.CustomizationSection?.getPopMenu((element as PopMenuRef)?.MenuReference) ?? element;
                // The getter and setter work on named, so renaming a submenu entry renames the
                // menu it shows. Named falls back to the element when the section or the lookup
                // gives null.
                bag.add("IDS_PropName", GeneralCategory, typeof(string), (s, e) => named.Name, (s, e) => setName(e, name => named.Name = name));
            }
            // Only a getter is passed, so the ID is read-only even in an editable file.
            bag.add("IDS_PropElementID", AdvancedCategory, typeof(string), (s, e) => element.ElementID);

            // Only these four kinds carry aliases; the first cast that succeeds wins, and any
            // other element gets no alias property.
            AliasCollection aliases = (element as PopMenu)?.Aliases ?? (element as Toolbar)?.Aliases ?? (element as ToolPanel)?.Aliases ?? (element as ButtonGroup)?.Aliases;
            if (aliases != null)
            {
                // The value is the collection itself; editAliases changes it in place and hands
                // the same object back.
                bag.add("ZcUd_PropAlias_DisplayName", GeneralCategory, typeof(AliasCollection), (s, e) => aliases, edit: value => editAliases(element, aliases));
            }

            ToolbarFlyout flyout = element as ToolbarFlyout;
            if (flyout != null)
            {
                // Each setter casts e.Value straight to the type declared in the same call, so the
                // grid must pass that type.
                bag.add("IDS_PropSourceToolbar", GeneralCategory, typeof(string), (s, e) => flyout.ToolbarReference, (s, e) => flyout.ToolbarReference = (string)e.Value);
                bag.add("IDS_PropMenuGroup", GeneralCategory, typeof(string), (s, e) => flyout.MenuGroup, (s, e) => flyout.MenuGroup = (string)e.Value);
                bag.add("IDS_PropUseOwnImage", ImagesCategory, typeof(bool), (s, e) => flyout.UseOwnIcon, (s, e) => flyout.UseOwnIcon = (bool)e.Value);
                // This pair of image properties, small image first and large second, is repeated
                // for panels, split buttons, ribbon controls and macros.
                bag.add("ID_CUI3464", ImagesCategory, typeof(string), (s, e) => flyout.SmallImage, (s, e) => flyout.SmallImage = (string)e.Value);
                bag.add("ID_CUI3465", ImagesCategory, typeof(string), (s, e) => flyout.LargeImage, (s, e) => flyout.LargeImage = (string)e.Value);
            }
            ToolbarControl control = element as ToolbarControl;
            if (control != null)
            {
                // Declared with the enum type, so the grid offers the enum's values.
                bag.add("IDS_PropControl", GeneralCategory, typeof(ControlType), (s, e) => control.ControlType, (s, e) => control.ControlType = (ControlType)e.Value);
            }
            Panel panel = element as Panel;
            if (panel != null)
            {
                bag.add("ID_CUI3464", ImagesCategory, typeof(string), (s, e) => panel.SmallImage, (s, e) => panel.SmallImage = (string)e.Value);
                bag.add("ID_CUI3465", ImagesCategory, typeof(string), (s, e) => panel.LargeImage, (s, e) => panel.LargeImage = (string)e.Value);
            }
            RibbonSplitButton splitButton = element as RibbonSplitButton;
            if (splitButton != null)
            {
                bag.add("ID_CUI3464", ImagesCategory, typeof(string), (s, e) => splitButton.SmallImage, (s, e) => splitButton.SmallImage = (string)e.Value);
                bag.add("ID_CUI3465", ImagesCategory, typeof(string), (s, e) => splitButton.LargeImage, (s, e) => splitButton.LargeImage = (string)e.Value);
            }
            RibbonControl ribbonControl = element as RibbonControl;
            if (ribbonControl != null)
            {
                bag.add("ID_CUI3464", ImagesCategory, typeof(string), (s, e) => ribbonControl.SmallImage, (s, e) => ribbonControl.SmallImage = (string)e.Value);
                bag.add("ID_CUI3465", ImagesCategory, typeof(string), (s, e) => ribbonControl.LargeImage, (s, e) => ribbonControl.LargeImage = (string)e.Value);
            }
            MenuAccelerator accelerator = element as MenuAccelerator;
            if (accelerator != null)
            {
                bag.add("IDS_PropKeys", GeneralCategory, typeof(string), (s, e) => accelerator.Keys, (s, e) => accelerator.Keys = (string)e.Value);
            }
            TemporaryOverride temporaryOverride = element as TemporaryOverride;
            if (temporaryOverride != null)
            {
                bag.add("IDS_PropKeys", GeneralCategory, typeof(string), (s, e) => temporaryOverride.Keys, (s, e) => temporaryOverride.Keys = (string)e.Value);
            }
            // What a workspace shows is changed in the workspace tree; the pane follows it.
            WorkspaceToolbar workspaceToolbar = element as WorkspaceToolbar;
            if (workspaceToolbar != null)
            {
                // Only a Display of 1 shows as true; any other number shows as false. There is no
                // set handler, so the property stays read-only even in an editable file.
                bag.add("IDS_PropShow", GeneralCategory, typeof(bool), (s, e) => 1 == workspaceToolbar.Display);
                bag.add("IDS_PropMenuGroup", GeneralCategory, typeof(string), (s, e) => workspaceToolbar.MenuGroup);
            }
            WorkspacePopMenu workspacePopMenu = element as WorkspacePopMenu;
            if (workspacePopMenu != null)
            {
                bag.add("IDS_PropShow", GeneralCategory, typeof(bool), (s, e) => 1 == workspacePopMenu.Display);
                bag.add("IDS_PropMenuGroup", GeneralCategory, typeof(string), (s, e) => workspacePopMenu.MenuGroup);
            }

            // Macro properties are added last, after everything the element itself has.
            if (bag.Macro != null)
            {
                bag.addMacro(bag.Macro, resetMacro);
            }
            return bag;
        }

        /// <summary>
        /// The properties of a whole file, all read-only.
        /// </summary>
        internal static PropertyBag ForSection(CustomizationSection custSection)
        {
            // Passing false alone would already drop any setter; only getters are given here.
            PropertyBag bag = new PropertyBag(false);
            bag.add("IDS_PropFileName", GeneralCategory, typeof(string), (s, e) => custSection.CUIFileName);
            bag.add("IDS_PropMenuGroup", GeneralCategory, typeof(string), (s, e) => custSection.MenuGroupName);
            return bag;
        }

        private void addMacro(MenuMacro menuMacro, Action<MenuMacro> resetMacro)
        {
            // The handlers below close over this Macro object as it is when the bag is built.
            Macro macro = menuMacro.macro;
            // Resetting any of these puts the whole macro back to its defaults.
            ResetValueHandler reset = (s, e) => resetMacro(menuMacro);
            add("IDS_PropName", MacroCategory, typeof(string), (s, e) => macro.Name, (s, e) => setName(e, name => macro.Name = name), reset: reset);
            add("IDS_PropCommand", MacroCategory, typeof(string), (s, e) => macro.Command, (s, e) => macro.Command = (string)e.Value, reset: reset);
            // Tags have no reset. The editor's result is returned, and the grid writes it back
            // through the set handler.
            add("ID_DLG0012", MacroCategory, typeof(StringCollection), (s, e) => macro.Tags, (s, e) => macro.Tags = (StringCollection)e.Value, edit: value => editTags(macro, (StringCollection)value));
            add("ID_CUI3464", ImagesCategory, typeof(string), (s, e) => macro.SmallImage, (s, e) => macro.SmallImage = (string)e.Value, reset: reset);
            add("ID_CUI3465", ImagesCategory, typeof(string), (s, e) => macro.LargeImage, (s, e) => macro.LargeImage = (string)e.Value, reset: reset);
        }

        private void add(string nameId, string categoryId, Type type, GetValueHandler get, SetValueHandler set = null, ResetValueHandler reset = null, Func<object, object> edit = null)
        {
            // The getter is kept in every case, so a read-only file still shows its values.
            PropertySpec spec = new PropertySpec(LocalResources.GetString(nameId), LocalResources.GetString(categoryId), type, get);
            // Without set the descriptor reports read-only, without reset CanResetValue is false,
            // and without edit there is no "..." button.
            if (mEditable)
            {
                spec.SetValue = set;
                spec.ResetValue = reset;
                spec.Edit = edit;
            }
            Properties.Add(spec);
        }

        /// <summary>
        /// A name may not be empty or blank; such a value is flagged invalid and not assigned.
        /// </summary>
        private static void setName(PropertySpecEventArgs e, Action<string> assign)
        {
            // A non-string value becomes null and counts as blank. For example, "   " sets
            // Invalid, the name stays as it was, and SpecDescriptor.SetValue then throws.
            string name = e.Value as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                e.Invalid = true;
                return;
            }
            assign(name);
        }

        private static MenuMacro referencedMacro(CustomizationElement element)
        {
            // A menu item refers to its macro by MacroID, which is looked up in the section;
            // without a section the result is null.
            PopMenuItem menuItem = element as PopMenuItem;
            if (menuItem != null)
            {
                return element.CustomizationSection?.getMenuMacro(menuItem.MacroID);
            }
            // The first of these kinds that matches supplies the macro; any other element gives
            // null.
            return (element as CustomizationReference)?.MenuMacroReference
                ?? (element as ToolbarButton)?.MenuMacroReference
                ?? (element as RibbonItem)?.GetMenuMacro();
        }

        /// <summary>
        /// Edits the aliases in place; the aliases of every element of the file count as in use.
        /// </summary>
        private static object editAliases(CustomizationElement element, AliasCollection aliases)
        {
            // Gathers the aliases of every pop menu, toolbar, tool panel and mouse button in the
            // element's menu group, including the element's own and any duplicates. Without a
            // section or group the list stays empty.
            StringCollection inUse = new StringCollection();
            MenuGroup group = element.CustomizationSection?.MenuGroup;
            if (group != null)
            {
                foreach (AliasCollection collection in group.PopMenus.Select(m => m.Aliases)
                    .Concat(group.Toolbars.Select(t => t.Aliases))
                    .Concat(group.ToolPanels.Select(p => p.Aliases))
                    .Concat(group.MouseButtons.Select(b => b.Aliases)))
                {
                    foreach (string alias in collection)
                    {
                        inUse.Add(alias);
                    }
                }
            }
            // The list is static and is set before the dialog is built, so this dialog sees this
            // file's aliases.
            AliasEditControl.ExistingAliases = inUse;
            new AliasEditControl(aliases).ShowDialog();
            // The same collection is returned whatever the dialog result, because edits go
            // straight into it.
            return aliases;
        }

        /// <summary>
        /// The tags the editor gives back on OK; the old ones otherwise.
        /// </summary>
        private static object editTags(Macro macro, StringCollection tags)
        {
            // Set before the editor is constructed, as with the alias editor's static list.
            TagsEditControl.MacroName = macro.Name;
            TagsEditControl editor = new TagsEditControl(tags);
            // On Cancel the original collection comes back, so the property keeps its value.
            return System.Windows.Forms.DialogResult.OK == editor.ShowDialog() ? editor.Tags : tags;
        }

        #endregion

        #region ICustomTypeDescriptor

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Passing true describes the bag by its own type and does not call back into this
            // descriptor, which would recurse.
            return TypeDescriptor.GetAttributes(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // No default property, so the grid preselects none.
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // The attribute filter is ignored; every spec is returned.
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // New descriptors are built on each call, one per spec in Properties order, each tied
            // to this bag.
            return new PropertyDescriptorCollection(Properties.Select(p => new SpecDescriptor(p, this)).ToArray());
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

        /// <summary>
        /// A spec as the grid sees it: reads, writes and resets go through the spec's handlers; an
        /// invalid value is refused with an exception, which the grid shows.
        /// </summary>
        private class SpecDescriptor : PropertyDescriptor
        {
            private readonly PropertySpec mSpec;
            private readonly PropertyBag mBag;

            internal SpecDescriptor(PropertySpec spec, PropertyBag bag)
                : base(spec.Category + "." + spec.Name, new Attribute[] { new CategoryAttribute(spec.Category) })
            {
                mSpec = spec;
                mBag = bag;
            }

            public override string DisplayName
            {
                get { return mSpec.Name; }
            }

            public override Type ComponentType
            {
                get { return typeof(PropertyBag); }
            }

            public override bool IsReadOnly
            {
                // A spec without a setter, as add leaves it for a read-only file, is read-only in
                // the grid.
                get { return null == mSpec.SetValue; }
            }

            public override Type PropertyType
            {
                get { return mSpec.PropertyType; }
            }

            /// <summary>
            /// Lists show their items separated by commas.
            /// </summary>
            public override TypeConverter Converter
            {
                get
                {
                    // A string is also IEnumerable, of its characters, so it is excluded; a
                    // StringCollection, for example, gets ListConverter.
                    if (typeof(IEnumerable).IsAssignableFrom(mSpec.PropertyType) && typeof(string) != mSpec.PropertyType)
                    {
                        return new ListConverter();
                    }
                    return base.Converter;
                }
            }

            /// <summary>
            /// Only a spec's own editor: the framework's collection editors would change a list
            /// that the spec leaves read-only.
            /// </summary>
            public override object GetEditor(Type editorBaseType)
            {
                // Returning null here suppresses the grid's default editor for the list type when
                // the spec gives none.
                if (typeof(UITypeEditor) == editorBaseType)
                {
                    return null == mSpec.Edit ? null : new ModalEditor(mSpec.Edit);
                }
                return base.GetEditor(editorBaseType);
            }

            public override bool CanResetValue(object component)
            {
                return null != mSpec.ResetValue;
            }

            public override object GetValue(object component)
            {
                // The component argument is not used; the handler receives the bag as sender and
                // args with a null value.
                return mSpec.GetValue(mBag, new PropertySpecEventArgs(mSpec, null, mBag));
            }

            public override void ResetValue(object component)
            {
                mSpec.ResetValue(mBag, new PropertySpecEventArgs(mSpec, null, mBag));
            }

            public override void SetValue(object component, object value)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(mSpec, value, mBag);
                // The handler runs first and may set Invalid. The exception is thrown before
                // OnValueChanged, so listeners hear only of accepted values.
                mSpec.SetValue(mBag, e);
                if (e.Invalid)
                {
                    throw new ArgumentException(LocalResources.GetString("IDS_PropertyValueInvalid"));
                }
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component)
            {
                // Returning false means no value is ever shown as changed from its default.
                return false;
            }
        }

        private class ListConverter : TypeConverter
        {
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                IEnumerable items = value as IEnumerable;
                if (typeof(string) == destinationType && null != items)
                {
                    // Tags ["a", "b"] display as "a, b"; an empty list displays as an empty
                    // string. Only conversion to string is added here.
                    return string.Join(", ", items.Cast<object>());
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// The "..." button of a property with its own editor.
        /// </summary>
        private class ModalEditor : UITypeEditor
        {
            private readonly Func<object, object> mEdit;

            internal ModalEditor(Func<object, object> edit)
            {
                mEdit = edit;
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal gives the property a "..." button, which calls EditValue.
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // The edit function returns the new value, or the old one when nothing changed;
                // the grid stores it through SetValue.
                return mEdit(value);
            }
        }
    }
}
