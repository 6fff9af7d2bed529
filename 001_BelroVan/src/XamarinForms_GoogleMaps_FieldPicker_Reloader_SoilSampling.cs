/*
 * Keeps soil sampling map colors current: while subscribed, it listens for soil sampling status
 * change messages and recolors the matching fields on the attached field picker.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan
{
    public class XamarinForms_GoogleMaps_FieldPicker_Reloader_SoilSampling : XamarinForms_GoogleMaps_FieldPicker_Reloader, IDisposable
    {
        /// <summary>
        /// The season used when recomputing status. It must be set before messages arrive, as the
        /// map command does right after construction.
        /// </summary>
        public string Season = "";
        public XamarinForms_GoogleMaps_FieldPicker_Reloader_SoilSampling()
        {
            MessagingCenter.Subscribe<FieldSoilSamplingChangedMessage>(this, "SoilSamplingStatusChanged", (sender) =>
            {
                if (XamarinForms_GoogleMaps_FieldPicker != null)
                {
                    if (XamarinForms_GoogleMaps_FieldPicker.args != null)
                    {
                        // Recomputes only the fields whose id matches the message's field id,
                        // using the company of the current farm contact.
                        var fields = XamarinForms_GoogleMaps_FieldPicker.args.Fields.Where(t => t.FieldDB.fieldID == sender.FieldID).ToList();
                        foreach(XamarinForms_GoogleMaps_FieldPicker_FarmAndField farmField in fields)
                        {
                            
                            SamplingJobStatus status = SamplingJobs_Manager.GetSamplingJobsStatusForField(Global.navigationState.userDatabase, Season, farmField.FieldDB, FarmContactDB_Manager.ContactDB(Global.navigationState.theFarmContact).companyID);

                            farmField.FillColor = SamplingJobs_Manager.ToColor(status);
                            XamarinForms_GoogleMaps_FieldPicker.FieldChanged(farmField);
                        }
                    }
                }
            });
        }



        /// <summary>
        /// Removes the subscription made in the constructor, so this instance stops recoloring.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Unsubscribe<FieldSoilSamplingChangedMessage>(this, "SoilSamplingStatusChanged");
        }
    }
}
