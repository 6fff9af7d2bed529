/*
 * Reads and writes two tick counters, one for conversations and one for posts, kept in the single
 * MessagingSettingsDB row whose messagingSettingID is 1. Each get and each set runs its own query
 * on the user database; nothing is cached.
 */
using RenraTec.Models.Messaging;
using System.Collections.Generic;

namespace BelroVan
{
    public class MessagingSettingsRepository : global::RenraTec.Models.Messaging.IMessagingSettingsRepository
    {
        CRDataContext dataContext;

        public MessagingSettingsRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Ticks of the last conversations update
        /// </summary>
        public long ConversationsTicks
        {
            get
            {
                var db = dataContext.UserDatabase.getCon();
                // Anything other than exactly one row yields 0, so a fresh database reads as
                // having no previous update.
                List<MessagingSettingsDB> settingsDB = db.Query<MessagingSettingsDB>("select * from MessagingSettingsDB where messagingSettingID=1");
                if (settingsDB.Count == 1)
                {
                    return settingsDB[0].getConversationsTicks;
                }
                return 0;
            }
            set
            {
                var db = dataContext.UserDatabase.getCon();
                List<MessagingSettingsDB> settingsDB = db.Query<MessagingSettingsDB>("select * from MessagingSettingsDB where messagingSettingID=1");
                // If the settings row is absent the setter does nothing: it never inserts the row,
                // so the value is lost and the getter keeps returning 0.
                if (settingsDB.Count == 1)
                {
                    MessagingSettingsDB settingDB = settingsDB[0];
                    settingDB.getConversationsTicks = value;
                    db.Update(settingDB, settingDB.GetType());
                }
            }
        }

        public long PostsTicks
        {
            get
            {
                var db = dataContext.UserDatabase.getCon();
                // Follows the same rules as ConversationsTicks: 0 unless exactly one settings row
                // exists.
                List<MessagingSettingsDB> settingsDB = db.Query<MessagingSettingsDB>("select * from MessagingSettingsDB where messagingSettingID=1");
                if (settingsDB.Count == 1)
                {
                    return settingsDB[0].getPostsTicks;
                }
                return 0;
            }
            set
            {
                var db = dataContext.UserDatabase.getCon();
                List<MessagingSettingsDB> settingsDB = db.Query<MessagingSettingsDB>("select * from MessagingSettingsDB where messagingSettingID=1");
                // Updates only the posts column of the existing row, and is skipped if there is
                // not exactly one row.
                if (settingsDB.Count == 1)
                {
                    MessagingSettingsDB settingDB = settingsDB[0];
                    settingDB.getPostsTicks = value;
                    db.Update(settingDB, settingDB.GetType());
                }
            }
        }
    }
}
