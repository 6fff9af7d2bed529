/*
 * Decides whether a newer release is published by comparing the installed version name with
 * version text read from the app's store page. Both are read as major.minor.build integers and
 * compared in that order. Any failure, from an unreadable version name to a network error or a
 * changed page layout, is logged and reported as no update needed.
 */
using System.Net.Http;
using System.Threading.Tasks;
using BelroVan;
using BelroVan.Interfaces;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(CropPro_Android.Helper.CheckForUpdate))]

namespace CropPro_Android.Helper
{
   public class CheckForUpdate : ICheckForUpdate
    {
        public async Task<bool> appNeedsUpdate()
        {
            bool returnValue = false;

            try
            {
                
                Context context = Android.App.Application.Context;
                string id = context.PackageName;
                string Version = context.PackageManager.GetPackageInfo(id, 0).VersionName;
                var vrsn = Version;
             

                // Needs at least three numeric parts: "1.4" throws on the third index, lands in
                // the catch block and returns false.
                string[] currentVersion = vrsn.Split('.');
                int installedMajor = int.Parse(currentVersion[0]);
                int installedMinor = int.Parse(currentVersion[1]);
                int installedBuild = int.Parse(currentVersion[2]);

                var PlayStoreUrl = "https://play.google.com/store/apps/details?id=com.welteto.mobileapp";
                var httpClient = new HttpClient();
                var httpResponses = await httpClient.GetAsync(PlayStoreUrl);

                if (httpResponses.IsSuccessStatusCode)
                {
                    var httpContents = await httpResponses.Content.ReadAsStringAsync();

                    if (httpContents.Contains("Current Version"))
                    {
                        var index1 = httpContents.IndexOf("Current Version");
                        // The release text runs from the first "1." after the label up to the next
                        // closing span tag, so "<span>1.5.0</span>" yields "1.5.0".
                        var index2 = httpContents.IndexOf("1.", index1);
                        var index3 = httpContents.IndexOf("</span>", index2);

                        if (index3 > index2)
                        {
                            var newVersion = httpContents.Substring(index2, (index3 - index2));

                                string[] newVersionSplit = newVersion.Split(".");
                                int newVersionMajor = int.Parse(newVersionSplit[0]);
                                int newVersionMinor = int.Parse(newVersionSplit[1]);
                                int newVersionBuild = int.Parse(newVersionSplit[2]);

                                // Compared part by part as numbers, not as text. Installed 1.4.2
                                // against 1.4.10 is an update because build 10 is greater than 2,
                                // while 1.4.2 against 1.3.9 is not.
                                if (newVersionMajor > installedMajor
                                    || (newVersionMajor == installedMajor && newVersionMinor > installedMinor)
                                    || (newVersionMajor == installedMajor && newVersionMinor == installedMinor && newVersionBuild > installedBuild))
                                {
                                    returnValue = true;
                                }
                            
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Global.Logger.LogError("Exception Error finding Android version: " + e.Message);
            }


            return returnValue;
        }
    }
}
