/*
 * Copies application settings from the machine registry into the current user's registry, then
 * adds the application's folders to the search path of the installed CAD program. The constructor
 * runs several RenriVik calls before it reads the CAD name for the window title. A single button
 * runs the settings copy first and the CAD step second. The CAD step uses the CAD type ID in
 * RenriVik.CadConfig to pick one of two near-identical routines, and each walks from the CAD's
 * current version to its current profile. Every step shows its errors in a message box instead of
 * throwing them.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace TelekomConfig
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Read only by the close handler; while it is true, the window refuses to close.
        /// </summary>
        private bool isBussy = false;

        public MainWindow()
        {

            // The four RenriVik calls run in this order before CadName is read, so the title shows
            // the name as it stands after all of them.
            InitializeComponent();
            RenriVik.CadConfig.OdczytajZPliku();
            RenriVik.TelekomConf.TelekomInit();
            RenriVik.CadConfig.CadTypeIDToRegName();
            RenriVik.TelekomConf.TelekomGetFromOldReg();
            Nazwa.Text = "Telekom dla " + RenriVik.CadConfig.CadName;

            // The user cannot tick these boxes; only the install button sets them, to show that
            // the steps ran.
            CadCheck.IsEnabled = false;
            TelekomCheck.IsEnabled = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Both boxes are ticked even when a step failed, because each step catches its own
            // errors and returns normally.
            InstallTelekom();
            TelekomCheck.IsChecked = true;
            InstalCad();
            CadCheck.IsChecked = true;
            return;

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closing is refused while isBussy is set. Nothing in this window sets it to true.
            if (isBussy == true)
            {
                return;
            }
            this.Close();
        }

        private void InstallCadZwCAD()
        {

            RegistryKey newRK = null;
            try
            {

                // The path built below is <CadRegKey>\<CURVER>\Profiles\<CurProfile>\Config under
                // the current user. For example, CURVER V1 and an empty CurProfile give
                // <CadRegKey>\V1\Profiles\Default\Config. If the root key or the Profiles key is
                // missing, nothing is written.
                newRK = Registry.CurrentUser.OpenSubKey(RenriVik.CadConfig.CadRegKey);

                if (newRK != null)
                {
                    // If CURVER is missing, GetValue returns null and ToString throws, so the
                    // catch shows the message and nothing is written.
                    string curVer = newRK.GetValue("CURVER").ToString();
                    // Each handle is closed before newRK is reassigned, so the finally block only
                    // has to close the last one; closing an already closed key again does nothing.
                    newRK.Close();

                    string newReg = RenriVik.CadConfig.CadRegKey + @"\" + curVer + @"\Profiles";

                    newRK = Registry.CurrentUser.OpenSubKey(newReg);
                    if (newRK != null)
                    {
                        curVer = newRK.GetValue("CurProfile", "").ToString();
                        newRK.Close();
                        if (curVer == "")
                        {
                            curVer = "Default";
                        }

                        newReg = newReg + @"\" + curVer + @"\Config";
                        // Unlike the read-only OpenSubKey calls above, CreateSubKey opens the
                        // Config key for writing and creates it if the profile has none yet.
                        newRK = Registry.CurrentUser.CreateSubKey(newReg);

                        if (newRK != null)
                        {
                            // A Config key without ZWCADSEARCHPATH starts from an empty path.
                            string searchPath = newRK.GetValue("ZWCADSEARCHPATH", "").ToString();
                            // A folder counts as present only where a listed path ends with it
                            // before a semicolon, not where it is the start of a longer path. Each
                            // missing folder is put in front, so the last one added ends up first.
                            // Example: with "X" already there, adding A and B gives "B;A;X".
                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPath + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPath + @";" + searchPath;
                            }
                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathBl + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathBl + @";" + searchPath;
                            }

                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathDane + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathDane + @"; " + searchPath;
                            }
                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathMnu + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathMnu + @"; " + searchPath;
                            }
                            // The value is written back as a plain string and replaces the
                            // previous value in full.
                            newRK.SetValue("ZWCADSEARCHPATH", searchPath);

                            newRK.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Błąd programu: " + ex.Message);
            }
            finally
            {
                newRK?.Close();
            }
        }

        /// <summary>
        /// This routine does the same walk as InstallCadZwCAD, from CURVER to the current profile's
        /// Config key, but adds the folders to the SRCHPATH value instead.
        /// </summary>
        private void InstallCadBcCAD()
        {

            RegistryKey newRK = null;
            try
            {

                newRK = Registry.CurrentUser.OpenSubKey(RenriVik.CadConfig.CadRegKey);

                if (newRK != null)
                {
                    string curVer = newRK.GetValue("CURVER").ToString();
                    newRK.Close();

                    string newReg = RenriVik.CadConfig.CadRegKey + @"\" + curVer + @"\Profiles";

                    newRK = Registry.CurrentUser.OpenSubKey(newReg);
                    if (newRK != null)
                    {
                        curVer = newRK.GetValue("CurProfile", "").ToString();
                        newRK.Close();
                        if (curVer == "")
                        {
                            curVer = "Default";
                        }

                        newReg = newReg + @"\" + curVer + @"\Config";
                        newRK = Registry.CurrentUser.CreateSubKey(newReg);

                        if (newRK != null)
                        {
                            // A Config key without SRCHPATH starts from an empty path.
                            string searchPath = newRK.GetValue("SRCHPATH", "").ToString();
                            // The presence test and ordering match the ZwCAD routine: each missing
                            // folder is put in front, so the last one added ends up first.
                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPath + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPath + @";" + searchPath;
                            }

                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathBl + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathBl + @";" + searchPath;
                            }

                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathDane + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathDane + @"; " + searchPath;
                            }
                            if (!(searchPath + ";").Contains(RenriVik.CadConfig.AplPathMnu + ";"))
                            {
                                searchPath = RenriVik.CadConfig.AplPathMnu + @"; " + searchPath;
                            }
                            newRK.SetValue("SRCHPATH", searchPath);

                            newRK.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Błąd programu: " + ex.Message);
            }
            finally
            {
                newRK?.Close();
            }
        }

        private void InstalCad()
        {
            // When run from the button, this call comes after InstallTelekom has copied values
            // into the user key and before the type ID is read.
            RenriVik.TelekomConf.TelekomGetFromOldReg();
            // Only these two ranges of type PelriMex change a search path. Any other ID leaves the CAD
            // settings untouched.
            switch (RenriVik.CadConfig.IdCadType)
            {
                case RenriVik.CadConfig.ciDSCadBc20:
                case RenriVik.CadConfig.ciDSCadBc21:
                case RenriVik.CadConfig.ciDSCadBc22:
                case RenriVik.CadConfig.ciDSCadBc23:
                case RenriVik.CadConfig.ciDSCadBc24:
                case RenriVik.CadConfig.ciDSCadBc25:
                    InstallCadBcCAD();
                    break;

                case RenriVik.CadConfig.ciDSCadZw20:
                case RenriVik.CadConfig.ciDSCadZw21:
                case RenriVik.CadConfig.ciDSCadZw22:
                case RenriVik.CadConfig.ciDSCadZw23:
                case RenriVik.CadConfig.ciDSCadZw24:
                case RenriVik.CadConfig.ciDSCadZw25:
                    InstallCadZwCAD();
                    break;

                default: break;
            }
        }

        private void InstallTelekom()
        {
            try
            {

                using RegistryKey telekomOld = Registry.LocalMachine.OpenSubKey(RenriVik.CadConfig.AplRegKey);
                // The user key is created even when the machine key is missing. Both keys are
                // closed on every path.
                using RegistryKey telekom = Registry.CurrentUser.CreateSubKey(RenriVik.CadConfig.AplRegKey);
                // With no machine key, nothing is copied and the user key is left as it was, or
                // empty if it was just created.
                if (telekomOld != null)
                {
                    string[] names = telekomOld.GetValueNames();
                    // Every machine value is copied under the same name and overwrites the user's
                    // copy. The exceptions are SN, UserRegister, UserRegisterOrg and
                    // UserRegisterType, which are kept when the user key already holds a non-empty
                    // string for them. For example, a user SN of abc stays, while an empty user SN
                    // is replaced by the machine SN.
                    foreach (string rName in names)
                    {
                        if (rName == "SN" && (string)telekom.GetValue("SN", "") != "") { continue; }
                        if (rName == "UserRegister" && (string)telekom.GetValue("UserRegister", "") != "") { continue; }
                        if (rName == "UserRegisterOrg" && (string)telekom.GetValue("UserRegisterOrg", "") != "") { continue; }
                        if (rName == "UserRegisterType" && (string)telekom.GetValue("UserRegisterType", "") != "") { continue; }

                        // SetValue infers the registry kind from the .NET type of the value; the
                        // kind is not copied from the source key.
                        telekom.SetValue(rName, telekomOld.GetValue(rName));
                    }
                    telekomOld.Close();
                    telekom.Close();

                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Błąd programu: " + ex.Message);
            }
        }
    }
}
