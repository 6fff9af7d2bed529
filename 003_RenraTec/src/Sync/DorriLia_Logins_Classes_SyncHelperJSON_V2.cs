/*
 * Login2Result mirrors the login reply, stamping Ticks with the current UTC tick count each time
 * one is built; Login2_Result extends CR_Result_Base with a status that starts as Failure, the
 * user ID and name, and that inner reply.
 */
using System;

namespace RenraTec.Sync
{
    public class Login2Result
    {
        public System.Guid userid { get; set; } = System.Guid.Empty;
        public string userName { get; set; } = "";
        public bool success { get; set; }
        public bool usersyncdisabled { get; set; }  
        public string Ticks { get; set; } = System.DateTime.UtcNow.Ticks.ToString();
    }

    public class Login2_Result : CR_Result_Base
    {
        public LoginResultEnum ResultStatus = LoginResultEnum.Failure;
        public Guid UserID = Guid.Empty;
        public string UserName = "";
        public Login2Result Result;
    }  
  
}
