/*
 * Hosts the plugin's dock layout manager and keeps its layout in the XML file at
 * SoldeNixStores.path. On load it makes sure the directory exists and that the file exists,
 * holding an empty Plugins root if new. It then restores the layout and sets IsLayoutsaved. On
 * unload it writes the layout back only when that flag is set. The SoldeNixViewModel is shared
 * across instances through SoldeNixStores.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using NorenPlugin;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace SoldeNix
{
    /// <summary>
    /// Interaction logic for SoldeNixUserControl.xaml
    /// </summary>
    public partial class SoldeNixUserControl : UserControl
    {
        #region Variables
        SoldeNixViewModel ViewNORRELIX = null;
        #endregion
        #region Const
        public SoldeNixUserControl()
        {
            InitializeComponent();              

            if (SoldeNixStores.PluginVM == null)
                SoldeNixStores.PluginVM = new SoldeNixViewModel();

            ViewNORRELIX = SoldeNixStores.PluginVM;
            this.DataContext = ViewNORRELIX;
            ViewNORRELIX.SetTargetWin(this);
        }
        #endregion

       

        private void NORRELIXLayoutManager_LayoutUpdated(object sender, EventArgs e)
        {
           
        }

        #region Public_Methods
        public BitmapImage GetPluginIcon()
        {
            // TryFindResource returns null when no NORRELIXIcon resource is in scope, so callers can
            // receive null.
            return (BitmapImage)this.TryFindResource("NORRELIXIcon");
        }
        #endregion

        #region Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                if (Directory.Exists(SoldeNixStores.directory))
                {
                    XDocument mxmlDoc = new XDocument();


                    // A missing file is created holding only an empty Plugins root element before
                    // the restore below reads it. An existing file is left as it is.
                    if (!File.Exists(SoldeNixStores.path))
                    {
                        mxmlDoc.Add(new XElement("Plugins"));
                        mxmlDoc.Save(SoldeNixStores.path);
                    }

                }
                else
                {
                    // The directory is created first so that the following Save has a place to
                    // write.
                    Directory.CreateDirectory(SoldeNixStores.directory);
                    XDocument mxmlDoc = new XDocument();
                    if (!File.Exists(SoldeNixStores.path))
                    {
                        mxmlDoc.Add(new XElement("Plugins"));
                        mxmlDoc.Save(SoldeNixStores.path);
                    }
                }

                NORRELIXLayoutManager.RestoreLayoutFromXml(SoldeNixStores.path);
                // The flag is set only after a restore succeeds, and Unloaded checks it before
                // writing.
                ViewNORRELIX.IsLayoutsaved = true;
            }
            catch (Exception)
            {
                // On any failure the file is deleted and rebuilt with an empty Plugins root, and
                // the restore is tried once more. Exceptions thrown inside this recovery path
                // propagate out of the handler.
                if (File.Exists(SoldeNixStores.path))
                    File.Delete(SoldeNixStores.path);

                if (!File.Exists(SoldeNixStores.path))
                {
                    XDocument mxmlDoc = new XDocument();
                    mxmlDoc.Add(new XElement("Plugins"));
                    mxmlDoc.Save(SoldeNixStores.path);
                    NORRELIXLayoutManager.RestoreLayoutFromXml(SoldeNixStores.path);
                    ViewNORRELIX.IsLayoutsaved = true;
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // When no restore has succeeded, the save is skipped, so the file on disk is not
                // overwritten.
                if (!ViewNORRELIX.IsLayoutsaved)
                    return;

                NORRELIXLayoutManager.SaveLayoutToXml(SoldeNixStores.path);
            }
            catch (Exception)
            {
                // Save errors are shown to the user through the host's message box instead of
                // being rethrown, so unloading continues.
                SoldeNixStores.uftactions.ShowMessageBox(null, "NORRELIX Plugin", "Layout Save Operation Failed", ApiConstants.IconType.Error);
            }
        }
        #endregion
    }
}
