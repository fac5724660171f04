/*
 * Modal workspace settings dialog that keeps the open window in the static Instance field. It
 * fills a workspace list, a current-workspace combo box and an auto-save choice from system
 * variables, and writes changes back on OK. WSSettingsCommand creates the window when none exists,
 * shows it modally over the main window, and calls EnableMainFrameHelp(false) before and
 * EnableMainFrameHelp(true) after. The combo box is rebuilt from wSListView.AllListItems whenever
 * it opens, so it reflects reorderings made in the dialog. On OK the list saves, WSAUTOSAVE is
 * written when the radio choice differs from the value read at startup, and a changed current
 * workspace is applied through RibbonUpdataEngine once the window has closed.
 */
using System.Windows;
using EvnoTec.ZaldeLix.ApplicationServices.Core;
using EvnoTec.ZaldeLix.Customization;
using System.Windows.Input;
using EvnoTec.ZaldeLix.Windows.Data;
using System.Windows.Interop;
using System;
using System.Windows.Controls;
using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for WSSettingsWindow.xaml
    /// 工作空间设置对话框
    /// </summary>
    public partial class WSSettingsWindow: Window
    {
        /// <summary>
        /// The open dialog, or null; set in the constructor and cleared in OnClosed, and read by
        /// WSSettingsCommand, CurrentWSName and the init code.
        /// </summary>
        internal static WSSettingsWindow Instance;
        public WSSettingsWindow()
        {
            // Assigned before the init calls because initWSListView sets the move flags through
            // Instance.
            Instance = this;
            InitializeComponent();
            // The combo box is filled from wSListView.AllListItems, which the list initialization
            // runs before.
            initWSListView();
            initCurrentWSComboBox();
            initAutoSaveWSGroupBox();

            // Window and control texts come from localized resources by ID.
            Title = LocalResources.GetString("ID_CUI3429");

            label.Content = LocalResources.GetString("ID_CUI3430");

            displayOrderGroupBox.Header = LocalResources.GetString("ID_CUI3431");
            autoSaveWSGroupBox.Header = LocalResources.GetString("ID_CUI3439");
            radioButtonNotSave.Content = LocalResources.GetString("ID_CUI3440");
            radioButtonAutoSave.Content = LocalResources.GetString("ID_CUI3441");
            moveUpButton.Content = LocalResources.GetString("ID_CUI3436");
            moveDownButton.Content = LocalResources.GetString("ID_CUI3437");
            insertButton.Content = LocalResources.GetString("ID_CUI3438");

            okButton.Content = LocalResources.GetString("ID_CUI3442");
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");
            helpButton.Content = LocalResources.GetString("ID_CUI3443");

            // The handler hides the minimize and maximize buttons once the window handle exists.
            SourceInitialized += wSConfigWindowSourceInitialized;
        }
        ~WSSettingsWindow()
        {
            SourceInitialized -= wSConfigWindowSourceInitialized;
        }

        /// <summary>
        /// Workspace Settings Command
        /// </summary>
        internal static void WSSettingsCommand()
        {
            // The ?. skips both help calls when no engine instance exists.
            RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(false);
            // A new window is built after every close, because OnClosed clears Instance.
            if (Instance == null)
            {
                new WSSettingsWindow();
            }
            Application.ShowModalWindow(Application.MainWindow.Handle, Instance, false);
            RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(true);
        }
        #region public method
        /// <summary>
        /// 获取"自动保存工作空间"的状态
        /// </summary>
        internal bool WSAutoSave { get; set; }
        /// <summary>
        /// 初始化工作空间列表ListView
        /// </summary>
        internal void initWSListView()
        {
            if (wSListView != null)
            {
                wSListView.initData();
                wSListView.refresh();

                // Items?.Count is null when Items is null, so the comparison is false and both
                // move flags are turned off.
                if (wSListView.Items?.Count > 0)
                {
                    wSListView.SelectedIndex = 0;
                }
                else
                {
                    Instance.MoveUpEnable = false;
                    Instance.MoveDownEnable = false;
                }
            }
        }
        /// 初始化当前工作空间下拉列表
        internal void initCurrentWSComboBox()
        {
            // The value read here is kept in WSCurrent so OK can tell whether another workspace
            // was chosen.
            WSCurrent = (string)Application.GetSystemVariable("WSCURRENT");
            initCurrentWSComboBoxItems();
            currentWSComboBox.SelectedItem = WSCurrent;
        }
        /// 重新初始化当前工作空间下拉列表
        internal void reInitCurrentWSComboBox()
        {
            if (currentWSComboBox != null)
            {
                // The previous selection is set again after the rebuild, so opening the list does
                // not change the choice.
                string preSelWS = currentWSComboBox.SelectedItem as string;
                initCurrentWSComboBoxItems();
                currentWSComboBox.SelectedItem = preSelWS;
            }
        }
        /// 初始化当前工作空间下拉列表的列表项
        internal void initCurrentWSComboBoxItems()
        {
            // Only entries that are not separators and have Display set are added, by display
            // name, so hidden and separator rows never appear in the combo box.
            if (wSListView?.AllListItems == null || currentWSComboBox == null)
            {
                return;
            }
            currentWSComboBox.Items.Clear();
            foreach (WSListItem itemObj in wSListView.AllListItems)
            {
                if (itemObj != null &&
                    !itemObj.IsSeparator &&
                    itemObj.Display)
                {
                    currentWSComboBox.Items.Add(itemObj.DisplayName);
                }
            }
        }
        /// 初始化自动保存工作空间GroupBox
        internal void initAutoSaveWSGroupBox()
        {
            if (radioButtonAutoSave == null || radioButtonNotSave == null)
            {
                return;
            }
            // The value read here stays in WSAutoSave for the comparison in okButtonClicked.
            WSAutoSave = ZcCustomizeUtil.getSysVar("WSAUTOSAVE");
            if (WSAutoSave)
            {
                radioButtonAutoSave.IsChecked = true;
            }
            else
            {
                radioButtonNotSave.IsChecked = true;
            }
        }
        #endregion
        #region EventHandle

        /// <summary>
        /// 窗口句柄初始化后隐藏最小化和最大化按钮
        /// </summary>
        private void wSConfigWindowSourceInitialized(object sender, EventArgs e)
        {
            ZcCustomizeUtil.HideMinimizeMaximizeButtons(Instance);
        }
        /// <summary>
        /// 当前工作空间下拉列表选项改变的事件处理
        /// </summary>
        private void currentWSComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            wSListView?.refresh();
        }
        /// <summary>
        /// 当前工作空间下拉列表打开后的事件处理
        /// </summary>
        private void currentWSComboBoxDropDownOpened(object sender, EventArgs e)
        {
            reInitCurrentWSComboBox();//打开列表时,体现用户在当前界面中所作的更改
        }
        /// <summary>
        /// 上移按钮的单击事件处理
        /// </summary>
        private void moveUpButtonClicked(object sender, RoutedEventArgs e)
        {
            wSListView?.moveUp();
        }
        /// <summary>
        /// 下移按钮的单击事件
        /// </summary>
        private void moveDownButtonClicked(object sender, RoutedEventArgs e)
        {
            wSListView?.moveDown();
        }
        /// <summary>
        /// 插入分割线的单击事件处理
        /// </summary>
        private void insertButtonClicked(object sender, RoutedEventArgs e)
        {
            wSListView?.insertSeparator();
        }
        /// <summary>
        /// 设置上移按钮是否可用
        /// </summary>
        internal void setMoveUpButtonState(bool isEnable)
        {
            // These two setters change only the button, not the MoveUpEnable or MoveDownEnable
            // flags.
            if (moveUpButton != null)
            {
                moveUpButton.IsEnabled = isEnable;
            }
        }
        /// <summary>
        /// 设置下移按钮是否可用
        /// </summary>
        internal void setMoveDownButtonState(bool isEnable)
        {
            if (moveDownButton != null)
            {
                moveDownButton.IsEnabled = isEnable;
            }
        }
        /// <summary>
        /// 确认按钮的单击事件
        /// </summary>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            // The list view saves its data before the other settings are written.
            wSListView?.saveData();
            if (radioButtonAutoSave != null)
            {
                // Compares the nullable IsChecked with the startup value and writes 1 or 0 only
                // when they differ.
                if (radioButtonAutoSave.IsChecked != WSAutoSave)
                {
                    ZcCustomizeUtil.setSysVar("WSAUTOSAVE", (radioButtonAutoSave.IsChecked == true) ? 0x01: 0x00);
                }
            }
            if (currentWSComboBox?.SelectedItem != null)
            {
                // A different selection is stored, and applying it is deferred to windowClosed so
                // the workspace switch runs after the dialog has closed.
                if (WSCurrent != currentWSComboBox.SelectedItem.ToString())
                {
                    WSCurrent = currentWSComboBox.SelectedItem.ToString();
                    Closed += windowClosed;
                }
            }
            Close();
        }
        /// <summary>
        /// 取消按钮的单击事件
        /// </summary>
        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        private void helpButtonClicked(object sender, RoutedEventArgs e)
        {
            ZaldeLix.ApplicationServices.Application.InvokeHelp(null, "WSSETTINGS_dia"); 
        }
        /// <summary>
        /// 当前工作空间下拉列表改变并点击确认后的对话框关闭事件的处理
        /// </summary>
        private void windowClosed(object sender, EventArgs e)
        {
            // Uses the name stored in okButtonClicked, then unsubscribes so the handler runs once
            // per OK.
            RibbonUpdataEngine.Instance()?.WscurrentCmd(WSCurrent);
            Closed -= windowClosed;
        }
        #endregion
        #region overload
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // F1 opens help and Escape closes the window; both mark the event handled before the
            // base class sees it.
            if (e?.Key == Key.F1)
            {
                helpButtonClicked(null, null);
                e.Handled = true;
            }
            else if (e?.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Clearing Instance makes the next WSSettingsCommand create a fresh window.
            Instance = null;
        }
        #endregion
        #region 工作空间设置Window字段与属性
        /// 当前工作空间名称
        internal string WSCurrent { get; set; }
        /// 是否能将列表项上移
        internal bool MoveUpEnable
        {
            get { return mMoveUpEnable; }
            set
            {
                if (moveDownButton != null)
                {
                    mMoveUpEnable = value;
                    moveUpButton.IsEnabled = value;
                }
            }
        }
        /// <summary>
        /// Backing values start with move-up off and move-down on; the setters also set the
        /// buttons' IsEnabled.
        /// </summary>
        internal bool mMoveUpEnable = false;
        /// 是否能将列表项下移
        internal bool MoveDownEnable
        {
            get { return mMoveDownEnable; }
            set
            {
                if (moveDownButton != null)
                {
                    mMoveDownEnable = value;
                    moveDownButton.IsEnabled = value;
                }
            }
        }
        internal bool mMoveDownEnable = true;
        /// 当前的工作空间名字
        internal static string CurrentWSName
        {
            get
            {
                if (null == Instance)
                {
                    return null;
                }
                // Returns the selection in the open dialog, or null when no dialog is open or
                // nothing is selected.
                return Instance.currentWSComboBox?.SelectedItem?.ToString();
            }
        }
        #endregion
    }
}
