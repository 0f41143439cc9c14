/*
 * Checks a remote version feed when the welcome tab is built, then shows either release notes with
 * tutorials or a prompt to download a newer version. The constructor shows a progress bar and
 * starts a background worker. DoWork downloads and parses an XML document into an anonymous
 * object, or stores any thrown exception as the result. The completion handler sends exception or
 * null results to an error message, and otherwise compares version numbers to choose which panel
 * to show. Link and button handlers open pages in the default browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Documents;

namespace Rennorel.UI
{
    public partial class WelcomeTab
    {
        private BackgroundWorker bwNetLoader = new BackgroundWorker();

        public WelcomeTab()
        {
            InitializeComponent();

            txtMessage.Text = "Getting version info...";
            pb.Visibility = Visibility.Visible;

            // Both handlers are attached before RunWorkerAsync, so the completion event is raised
            // to a subscribed handler.
            bwNetLoader.DoWork += bwNetLoader_DoWork;
            bwNetLoader.RunWorkerCompleted += bwNetLoader_RunWorkerCompleted;
            bwNetLoader.RunWorkerAsync();
        }

        private void bwNetLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches everything, so a failure arrives here as an Exception result rather
            // than through e.Error.
            if (!(e.Result is Exception) && e.Result != null)
                Dispatcher.Invoke(new Action(
                                      () =>
                                      {
                                          pb.Visibility = Visibility.Collapsed;
                                          // The result is an anonymous type built in DoWork, so
                                          // its members are reached through dynamic binding. The
                                          // names LatestVersion, Message, List and Tutorials must
                                          // match exactly, or a runtime binder error is thrown.
                                          dynamic result = e.Result;
                                          // The comparison is strictly greater. With a feed value
                                          // of 5 and a current version of 5, version info is
                                          // shown; with 6, the download panel is shown.
                                          if (result.LatestVersion > App.CurrentVersion)
                                          {
                                              ShowDownloadNewVersion(e.Result);

                                          }
                                          else
                                          {
                                              ShowVersionInfo(e.Result);

                                          }
                                      }));
            else
            {
                ShowNetErrorMessage();
            }
        }

        private void ShowVersionInfo(dynamic obj)
        {
            versionInfoPanel.Visibility = Visibility.Visible;
            downloadNewVersionPanel.Visibility = Visibility.Collapsed;

            txtMessage.Text = obj.Message;
            tutsMsg.Visibility = Visibility.Visible;

            bulletList.ItemsSource = obj.List;
            tutorialsList.ItemsSource = obj.Tutorials;
        }

        /// <summary>
        /// The download panel reuses bulletList for the feed's items. The tutorial list is not set
        /// on this path.
        /// </summary>
        private void ShowDownloadNewVersion(dynamic obj)
        {
            versionInfoPanel.Visibility = Visibility.Collapsed;
            downloadNewVersionPanel.Visibility = Visibility.Visible;

            bulletList.ItemsSource = obj.List;
            txtMessage.Text = "New version available!";
        }
        private void bwNetLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (var wc = new WebClient())
                {
                    // With Proxy set to null, the request goes out directly and ignores system
                    // proxy settings.
                    wc.Proxy = null;
                    XDocument doc;
                    using (var stream = wc.OpenRead("http://downloads.vendor.example/sketchit/versioninfo?guid=4e628fbb-16e8-44e2-b4f2-8fdc559c0593"))
                        doc = XDocument.Load(stream);
                    // If the version or current element is missing, or its text is not an integer,
                    // an exception is thrown and ends up in the catch block.
                    int latestVersion = int.Parse(doc.Element("version").Element("current").Value);
                    var message = doc.Element("version").Element("msg").Value;
                    List<string> list = doc.Element("version").Elements("li").Select(i => i.Value).ToList();
                    // Each tutorial becomes a pair: Item1 is the element text and Item2 is its
                    // link attribute.
                    var tutorials = doc.Element("version").Elements("tutorial").Select(i => new Tuple<string, string>(i.Value, i.Attribute("link").Value));
                    e.Result = new
                                   {
                                       LatestVersion = latestVersion,
                                       Message = message,
                                       List = list,
                                       Tutorials = tutorials
                                   };

                }
            }
            catch (Exception ex)
            {

                e.Result = ex;
            }
        }

        private void ShowNetErrorMessage()
        {
            Dispatcher.Invoke(new Action(() => txtMessage.Text = "Connection could not be resolved."));
        }

        private void homepageLink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Only http and https links are opened; links with any other scheme are ignored.
            if (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps)
                Process.Start(e.Uri.AbsoluteUri);
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/download");
        }


    }
}
