using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    /// <summary>
    /// Holds the tick marks for the last conversation and post fetches.
    /// </summary>
    public class MessagingSettingsDB
    {
        // there is only one row created for this, so the key is not used for anything
        [PrimaryKey]
        public long messagingSettingID { set; get; }
        /// <summary>
        /// 0 means no fetch has been recorded.
        /// </summary>
        public long getConversationsTicks { set; get; }
        public long getPostsTicks { set; get; }

        public MessagingSettingsDB()
        {
            messagingSettingID = 0;
            getConversationsTicks = 0;
            getPostsTicks = 0;
        }
    }
}
