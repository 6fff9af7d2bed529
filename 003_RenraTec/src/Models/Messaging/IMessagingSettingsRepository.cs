namespace RenraTec.Models.Messaging
{ 
    // what messaging settings repository looks like
    public interface IMessagingSettingsRepository
    {
        // saves the last updated ticks from the conversations table
        long ConversationsTicks { get; set; }

        // saves the last updated ticks from the conversationPosts table
        long PostsTicks { get; set; }
    }
}
