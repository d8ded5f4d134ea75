/*
 * Base view model for a list-and-edit screen: it keeps busy, network, selection and edit-mode
 * state and turns that state into enabled flags for a set of relay commands. Each setter of that
 * state calls CommandChangeEnabled, which recomputes every Enable* property, and each Enable*
 * setter then calls NotifyCanExecuteChanged on its command so bound controls refresh. The command
 * handlers only switch IsNew and IsEdit and raise an EventHandler, leaving the loading, saving,
 * deleting, printing and exporting to subscribers. The Visible* strings and QueryParam are plain
 * values for views and data requests to read.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;

namespace RenriVik.Helpers
{
    /// <summary>
    /// Model widoku głównego aplikacji
    /// </summary>
    public class ViewModelCAD : ObservableValidator
    {
        /// <summary>
        /// Visibility values are kept as strings, and the Visible* properties below are initialised
        /// from these three.
        /// </summary>
        static public readonly string Hidden = "Hidden";
        static public readonly string Visible = "Visible";
        static public readonly string Collapsed = "Collapsed";

        #region Variable
        /// <summary>
        /// These are auto-properties with no change notification, so a binding sees a later
        /// assignment only if it reads the property again.
        /// </summary>
        public string VisibleRefreshItems { get; set; } = Visible;
        public string VisibleRefreshDict { get; set; } = Visible;
        public string VisiblePrint { get; set; } = Collapsed;
        public string VisibleExport { get; set; } = Collapsed;
        public string VisibleExportPdf { get; set; } = Collapsed;
        public string VisibleExportDoc { get; set; } = Collapsed;
        public string VisibleExportXls { get; set; } = Collapsed;
        public string VisibleImport { get; set; } = Collapsed;
        public string VisibleAddItem { get; set; } = Visible;
        public string VisibleCopyItem { get; set; } = Visible;
        public string VisibleEditItem { get; set; } = Visible;
        public string VisibleDeleteItem { get; set; } = Visible;
        public string VisibleSaveItem { get; set; } = Visible;
        public string VisibleCancelItem { get; set; } = Visible;
        public string VisibleData { get; set; } = Visible;
        #endregion

        #region Constructor
        public ViewModelCAD()
        {
            // Fields are assigned directly here, bypassing SetProperty, so no change notifications
            // fire while the object is built.
            QueryParam = new Dictionary<string, string>();
            title = "";
            status = "";
            isBusy = false;
            // This goes through the setter because isNet starts false, so the change runs
            // CommandChangeEnabled and seeds the Enable* flags. With no edit, not busy and online,
            // refresh items, refresh dictionary and add come out true and all others false. No
            // command exists yet, so the null-conditional notifications are skipped.
            IsNet = true;

            // These run after the property initializers, so the add, edit, delete, save and cancel
            // buttons start collapsed even though their declarations say Visible.
            VisibleCancelItem = Collapsed;
            VisibleDeleteItem = Collapsed;
            VisibleEditItem = Collapsed;
            VisibleAddItem = Collapsed;
            VisibleSaveItem = Collapsed;
        }
        #endregion

        #region Object
        /// <summary>
        /// Holds query keys and values in the shape taken by GetItemsAsync of the REST interfaces;
        /// QueryParamLimit rebuilds it in place.
        /// </summary>
        public Dictionary<string, string> QueryParam { get; set; }

        string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        string status;
        public string Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                // The inequality check stops the extra notifications and the recompute when the
                // value is unchanged. BusyStatus and IsNoBusy are computed from isBusy, so their
                // changes must be raised by hand.
                if (isBusy != value)
                {
                    SetProperty(ref isBusy, value);
                    OnPropertyChanged(nameof(IsNoBusy));
                    OnPropertyChanged(nameof(BusyStatus));
                    CommandChangeEnabled();
                }
            }
        }

        /// <summary>
        /// Gives a waiting message while busy and an empty string otherwise; its change is raised
        /// from the IsBusy setter.
        /// </summary>
        public string BusyStatus
        {
            get
            {
                if (isBusy)
                {
                    return "Jestem zajęty. Poczekaj...";
                }
                return "";
            }
        }

        public bool IsNoBusy
        {
            get
            {
                return !isBusy;
            }
        }

        bool isNet;
        /// <summary>
        /// When this is false, refresh, import, add, copy, edit, delete and save are disabled,
        /// while print, export and cancel do not depend on it. NetStatus is derived from it and
        /// re-raised from the setter.
        /// </summary>
        public bool IsNet
        {
            get => isNet;
            set
            {
                if (isNet != value)
                {
                    SetProperty(ref isNet, value);
                    CommandChangeEnabled();
                    OnPropertyChanged(nameof(NetStatus));
                }
            }
        }

        public string NetStatus
        {
            get
            {
                if (!isNet)
                {
                    return "Offline";
                }
                return "Online";
            }
        }

        bool isSelectData;
        /// <summary>
        /// True while an item is selected; copy, edit and delete require it, and a change
        /// recomputes the command flags.
        /// </summary>
        public bool IsSelectData
        {
            get => isSelectData;
            set
            {
                if (isSelectData != value)
                {
                    SetProperty(ref isSelectData, value);
                    CommandChangeEnabled();
                }
            }
        }

        bool isEdit;
        public bool IsEdit
        {
            get => isEdit;
            // Unlike the other setters this one has no inequality guard, so each assignment, even
            // of the same value, raises IsList and recomputes the command flags. SetProperty
            // itself still notifies IsEdit only on a real change.
            set
            {
                SetProperty(ref isEdit, value);
                OnPropertyChanged(nameof(IsList));
                CommandChangeEnabled();
            }
        }

        public bool IsList
        {
            get
            {
                return !isEdit;
            }
        }

        /// <summary>
        /// Raises no notification and is not read by CommandChangeEnabled. Add and copy set it true
        /// and edit sets it false, so while IsEdit is true it tells whether the item being edited
        /// is new.
        /// </summary>
        public bool IsNew { get; set; }
        #endregion

        #region Property-Enabled
        /// <summary>
        /// Each Enable* property follows this pattern: CommandChangeEnabled writes it, and on a
        /// real change it tells its command to re-query CanExecute, whose predicate returns this
        /// property. The null-conditional call skips a command not yet created; a command created
        /// later reads the current value when first queried.
        /// </summary>
        bool enableRefreshItems;
        public bool EnableRefreshItems
        {
            get => enableRefreshItems;
            set
            {
                if (enableRefreshItems != value)
                {
                    SetProperty(ref enableRefreshItems, value);
                    cmRefreshItems?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableRefreshDictionary;
        public bool EnableRefreshDictionary
        {
            get => enableRefreshDictionary;
            set
            {
                if (enableRefreshDictionary != value)
                {
                    SetProperty(ref enableRefreshDictionary, value);
                    cmRefreshDictionary?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enablePrint;
        public bool EnablePrint
        {
            get => enablePrint;
            set
            {
                if (enablePrint != value)
                {
                    SetProperty(ref enablePrint, value);
                    cmPrint?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableExport;
        public bool EnableExport
        {
            get => enableExport;
            set
            {
                if (enableExport != value)
                {
                    SetProperty(ref enableExport, value);
                    cmExport?.NotifyCanExecuteChanged();
                }
            }
        }
        bool enableExportPdf;
        public bool EnableExportPdf
        {
            get => enableExportPdf;
            set
            {
                if (enableExportPdf != value)
                {
                    SetProperty(ref enableExportPdf, value);
                    cmExportPdf?.NotifyCanExecuteChanged();
                }
            }
        }
        bool enableExportDoc;
        public bool EnableExportDoc
        {
            get => enableExportDoc;
            set
            {
                if (enableExportDoc != value)
                {
                    SetProperty(ref enableExportDoc, value);
                    cmExportDoc?.NotifyCanExecuteChanged();
                }
            }
        }
        bool enableExportXls;
        public bool EnableExportXls
        {
            get => enableExportXls;
            set
            {
                if (enableExportXls != value)
                {
                    SetProperty(ref enableExportXls, value);
                    cmExportXls?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableImport;
        public bool EnableImport
        {
            get => enableImport;
            set
            {
                if (enableImport != value)
                {
                    SetProperty(ref enableImport, value);
                    cmImport?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableAddItem;
        public bool EnableAddItem
        {
            get => enableAddItem;
            set
            {
                if (enableAddItem != value)
                {
                    SetProperty(ref enableAddItem, value);
                    cmAddItem?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableCopyItem;
        public bool EnableCopyItem
        {
            get => enableCopyItem;
            set
            {
                if (enableCopyItem != value)
                {
                    SetProperty(ref enableCopyItem, value);
                    cmCopyItem?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableEditItem;
        public bool EnableEditItem
        {
            get => enableEditItem;
            set
            {
                if (enableEditItem != value)
                {
                    SetProperty(ref enableEditItem, value);
                    cmEditItem?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableDeleteItem;
        public bool EnableDeleteItem
        {
            get => enableDeleteItem;
            set
            {
                if (enableDeleteItem != value)
                {
                    SetProperty(ref enableDeleteItem, value);
                    cmDeleteItem?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableSaveItem;
        public bool EnableSaveItem
        {
            get => enableSaveItem;
            set
            {
                if (enableSaveItem != value)
                {
                    SetProperty(ref enableSaveItem, value);
                    cmSaveItem?.NotifyCanExecuteChanged();
                }
            }
        }

        bool enableCancelItem;
        public bool EnableCancelItem
        {
            get => enableCancelItem;
            set
            {
                if (enableCancelItem != value)
                {
                    SetProperty(ref enableCancelItem, value);
                    cmCancelItem?.NotifyCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// Starts true, unlike the other Can* flags, so save is enabled in edit mode, when not busy
        /// and online, until something sets it false.
        /// </summary>
        bool canSave = true;
        public bool CanSave
        {
            get => canSave;
            set
            {
                if (canSave != value)
                {
                    SetProperty(ref canSave, value);
                    CommandChangeEnabled();
                }
            }
        }
        /// <summary>
        /// The Can* flags are only inputs: CommandChangeEnabled combines them with busy, edit and
        /// network state, and they never touch a command themselves.
        /// </summary>
        bool canPrint;
        public bool CanPrint
        {
            get => canPrint;
            set
            {
                if (canPrint != value)
                {
                    SetProperty(ref canPrint, value);
                    CommandChangeEnabled();
                }
            }
        }
        bool canExport;
        public bool CanExport
        {
            get => canExport;
            set
            {
                if (canExport != value)
                {
                    SetProperty(ref canExport, value);
                    CommandChangeEnabled();
                }
            }
        }

        bool canExportPdf;
        public bool CanExportPdf
        {
            get => canExportPdf;
            set
            {
                if (canExportPdf != value)
                {
                    SetProperty(ref canExportPdf, value);
                    CommandChangeEnabled();
                }
            }
        }
        bool canExportDoc;
        public bool CanExportDoc
        {
            get => canExportDoc;
            set
            {
                if (canExportDoc != value)
                {
                    SetProperty(ref canExportDoc, value);
                    CommandChangeEnabled();
                }
            }
        }

        bool canExportXls;
        public bool CanExportXls
        {
            get => canExportXls;
            set
            {
                if (canExportXls != value)
                {
                    SetProperty(ref canExportXls, value);
                    CommandChangeEnabled();
                }
            }
        }

        bool canImport;
        public bool CanImport
        {
            get => canImport;
            set
            {
                if (canImport != value)
                {
                    SetProperty(ref canImport, value);
                    CommandChangeEnabled();
                }
            }
        }
        #endregion Property-Enabled

        #region Method
        /// <summary>
        /// Every existing entry is cleared first, so any other query keys are dropped. Offset is
        /// added only when positive: (20, 0) gives limit=20 alone, and (20, 40) gives limit=20 and
        /// offset=40. Neither value is range-checked.
        /// </summary>
        public void QueryParamLimit(int limit, int offset)
        {
            QueryParam.Clear();
            QueryParam.Add("limit", limit.ToString());
            if (offset > 0)
            {
                QueryParam.Add("offset", offset.ToString());
            }
        }

        /// <summary>
        /// Leaves edit mode without raising any command event, unlike save, cancel and delete; the
        /// IsEdit setter recomputes the command flags.
        /// </summary>
        public void StopEdit()
        {
            IsNew = false;
            IsEdit = false;
        }

        /// <summary>
        /// Recomputes all Enable* flags from the current state, and each setter notifies only on a
        /// real change. Nothing is enabled while busy, and in edit mode only save and cancel can be
        /// enabled. Example: editing, online and CanSave true gives save and cancel true and every
        /// other flag false. Not editing, offline and CanPrint true gives print true, while
        /// refresh, import, add, copy, edit and delete are false.
        /// </summary>
        public void CommandChangeEnabled()
        {
            EnableRefreshItems = !isEdit && !isBusy && IsNet;
            EnableRefreshDictionary = !isEdit && !isBusy && IsNet;
            EnablePrint = !isEdit && !isBusy && CanPrint;
            EnableExport = !isEdit && !isBusy && CanExport;
            EnableExportPdf = !isEdit && !isBusy && CanExportPdf;
            EnableExportDoc = !isEdit && !isBusy && CanExportDoc;
            EnableExportXls = !isEdit && !isBusy && CanExportXls;
            EnableImport = !isEdit && !isBusy && CanImport && IsNet;

            EnableAddItem = !isEdit && !isBusy && IsNet;
            EnableCopyItem = !isEdit && !isBusy && IsSelectData && IsNet;
            EnableEditItem = !isEdit && !isBusy && IsSelectData && IsNet;
            EnableDeleteItem = !isEdit && !isBusy && IsSelectData && IsNet;

            // Save and cancel are the inverse set, since both need edit mode; cancel depends on
            // neither the network nor CanSave.
            EnableSaveItem = IsEdit && !IsBusy && CanSave && IsNet;
            EnableCancelItem = IsEdit && !IsBusy;
        }
        #endregion

        #region Command
        #region AddItem
        public event EventHandler EhAddItem;

        /// <summary>
        /// The command is created on first access of CmAddItem and then cached, and its CanExecute
        /// returns EnableAddItem. Every command below uses the same lazy pattern.
        /// </summary>
        RelayCommand cmAddItem;
        /// <summary>
        /// Dodaję nowy element
        /// </summary>
        public RelayCommand CmAddItem => cmAddItem ?? (cmAddItem = new RelayCommand(OnCmAddItem, () => EnableAddItem));

        /// <summary>
        /// Dodaj nowy element
        /// </summary>
        public void OnCmAddItem()
        {
            // State is set before the event, so handlers already see IsNew true and edit mode on.
            // Setting IsEdit recomputes the flags, leaving only save and cancel possibly enabled.
            IsNew = true;
            IsEdit = true;
            EhAddItem?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region CopyItem
        public event EventHandler EhCopyItem;

        RelayCommand cmCopyItem;
        /// <summary>
        /// Wykonuję kopiowanie aktualnego elemntu
        /// </summary>
        public RelayCommand CmCopyItem => cmCopyItem ?? (cmCopyItem = new RelayCommand(OnCmCopyItem, () => EnableCopyItem));

        /// <summary>
        /// Wykonuję kopię
        /// </summary>
        public void OnCmCopyItem()
        {
            // The selection is checked again because OnCmCopyItem is public and can be called
            // without going through CanExecute; with nothing selected, it does nothing.
            if (IsSelectData)
            {
                IsNew = true;
                IsEdit = true;
                EhCopyItem?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region EditItem
        public event EventHandler EhEditItem;

        RelayCommand cmEditItem;
        /// <summary>
        /// Edytuję element
        /// </summary>
        public RelayCommand CmEditItem => cmEditItem ?? (cmEditItem = new RelayCommand(OnCmEditItem, () => EnableEditItem));

        /// <summary>
        /// Edytuję element
        /// </summary>
        public void OnCmEditItem()
        {
            if (IsSelectData)
            {
                // Marks the edit as one of an existing item, in contrast to add and copy.
                IsNew = false;
                IsEdit = true;
                EhEditItem?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region DeleteItem
        public event EventHandler EhDeleteItem;

        RelayCommand cmDeleteItem;
        /// <summary>
        /// Usuwam element
        /// </summary>
        public RelayCommand CmDeleteItem => cmDeleteItem ?? (cmDeleteItem = new RelayCommand(OnCmDeleteItem, () => EnableDeleteItem));

        /// <summary>
        /// Usuwam element
        /// </summary>
        public void OnCmDeleteItem()
        {
            // The event fires first, so handlers see the edit state as it was, and then edit mode
            // and IsNew are cleared. No selection check is made here, unlike copy and edit.
            EhDeleteItem?.Invoke(this, EventArgs.Empty);
            IsEdit = false;
            IsNew = false;
        }
        #endregion

        #region SaveItem
        public event EventHandler EhSaveItem;

        RelayCommand cmSaveItem;
        /// <summary>
        /// Zapisuję element
        /// </summary>
        public RelayCommand CmSaveItem => cmSaveItem ?? (cmSaveItem = new RelayCommand(OnCmSaveItem, () => EnableSaveItem));

        /// <summary>
        /// Zapisuję element
        /// </summary>
        public void OnCmSaveItem()
        {
            // Handlers run while still in edit mode and can read IsNew, and edit mode ends after
            // they return. IsNew is not cleared here, and if a handler throws, IsEdit stays true.
            EhSaveItem?.Invoke(this, EventArgs.Empty);
            IsEdit = false;
        }
        #endregion

        #region CancelItem
        public event EventHandler EhCancelItem;

        RelayCommand cmCancelItem;
        /// <summary>
        /// Anuluję edycję elementu
        /// </summary>
        public RelayCommand CmCancelItem => cmCancelItem ?? (cmCancelItem = new RelayCommand(OnCmCancelItem, () => EnableCancelItem));

        /// <summary>
        /// Anuluję edycję elementu
        /// </summary>
        public void OnCmCancelItem()
        {
            // Same order as save: handlers run in edit mode, then edit mode ends, and IsNew is
            // left as it was.
            EhCancelItem?.Invoke(this, EventArgs.Empty);
            IsEdit = false;
        }
        #endregion

        #region Print
        public event EventHandler EhPrint;

        RelayCommand cmPrint;
        public RelayCommand CmPrint => cmPrint ?? (cmPrint = new RelayCommand(OnCmPrint, () => EnablePrint));

        public void OnCmPrint()
        {
            // Print and the export commands change no state and only raise their event; each is
            // enabled by its matching Can* flag.
            EhPrint?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Export
        public event EventHandler EhExport;

        RelayCommand cmExport;
        public RelayCommand CmExport => cmExport ?? (cmExport = new RelayCommand(OnCmExport, () => EnableExport));

        public void OnCmExport()
        {
            EhExport?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        #region ExportPdf
        public event EventHandler EhExportPdf;

        RelayCommand cmExportPdf;
        public RelayCommand CmExportPdf => cmExportPdf ?? (cmExportPdf = new RelayCommand(OnCmExportPdf, () => EnableExportPdf));

        public void OnCmExportPdf()
        {
            EhExportPdf?.Invoke(this, EventArgs.Empty);
        }

        #endregion
        #region ExportDoc
        public event EventHandler EhExportDoc;

        RelayCommand cmExportDoc;
        public RelayCommand CmExportDoc => cmExportDoc ?? (cmExportDoc = new RelayCommand(OnCmExportDoc, () => EnableExportDoc));

        public void OnCmExportDoc()
        {
            EhExportDoc?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        #region ExportXls
        public event EventHandler EhExportXls;

        RelayCommand cmExportXls;
        public RelayCommand CmExportXls => cmExportXls ?? (cmExportXls = new RelayCommand(OnCmExportXls, () => EnableExportXls));

        public void OnCmExportXls()
        {
            EhExportXls?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Import
        public event EventHandler EhImport;

        RelayCommand cmImport;
        public RelayCommand CmImport => cmImport ?? (cmImport = new RelayCommand(OnCmImport, () => EnableImport));

        public void OnCmImport()
        {
            EhImport?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region RefreshItems
        public event EventHandler EhRefreshItems;

        RelayCommand cmRefreshItems;
        public RelayCommand CmRefreshItems => cmRefreshItems ?? (cmRefreshItems = new RelayCommand(OnCmRefreshItems, () => EnableRefreshItems));

        public void OnCmRefreshItems()
        {
            // Busy is checked again because the method is public and may be called directly,
            // although CanExecute already excludes the busy state.
            if (!isBusy)
            {
                EhRefreshItems?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region RefreshDictionary
        public event EventHandler EhRefreshDictionary;

        RelayCommand cmRefreshDictionary;
        public RelayCommand CmRefreshDictionary => cmRefreshDictionary ?? (cmRefreshDictionary = new RelayCommand(OnCmRefreshDictionary, () => EnableRefreshDictionary));

        public void OnCmRefreshDictionary()
        {
            // The same direct-call guard as for refreshing items.
            if (!isBusy)
            {
                EhRefreshDictionary?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion


        #endregion
    }
}
