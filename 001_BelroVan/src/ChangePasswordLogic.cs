/*
 * Changes the user's password in three ordered steps: verifying the original password by logging
 * in to the server, changing it on the server, then writing the new hash to the local user record.
 * accept runs each step only if the previous one succeeded. It returns an empty string on success,
 * or else the message of the first step that failed.
 */
using System;

namespace BelroVan
{
    public static class ChangePasswordLogic
    {

        /// <summary>
        /// If the server change succeeds but the local write fails, the server already holds the
        /// new password by the time the local error message is returned.
        /// </summary>
        public static string accept(string originalPassword, string newPassword)
        {
            string strError = "";

            // -------------------------------------------
            // Password Check 
            // -------------------------------------------
            if (passwordCheck(originalPassword) == false)
            {
                strError = "There was a problem with the 'Original Password'. Please try again.";
            }

            // -------------------------------------------
            // Update the Server's Password
            // -------------------------------------------
            else if (updateServerPassword(originalPassword, newPassword) == false)
            {
                strError = "There was a problem changing the password on the Synchronization server. Please try again.";
            }

            // -------------------------------------------
            // Update the Local Password
            // -------------------------------------------
            else if (updateLocalPassword(newPassword) == false)
            {
                strError = "There was a problem changing the password on your device. Please try again.";
            }

            // -------------------------------------------
            // Return the error, if there was one
            // -------------------------------------------
            return strError;
        }


        /// <summary>
        /// Logs in with the stored user ID and the hashed original password, blocking on the call's
        /// Result; the login's success flag is the answer.
        /// </summary>
        public static bool passwordCheck(string originalPassword)
        {
            
            // Hash it first, so the server will be able to match it
            string originalPasswordHashed = PasswordHelper.sha256hash(originalPassword);

            bool liSuccess = Global.navigationState.CropRecordsServer.LogIn2(Global.navigationState.ClientDeviceUserDB.userid.ToString(),
                                                                                         originalPasswordHashed, Global.version, 5000).Result.success;


            return liSuccess;
        }

        /// <summary>
        /// Sends the hashed old and new passwords for the current user; both outcomes return the
        /// server's flag as is and differ only in the console message.
        /// </summary>
        public static bool updateServerPassword(string originalPassword, string newPassword)
        {
            // Use the CropRecords server to update the password

            // Hash the passwords first, so the server will be able to match it
            string originalPasswordHashed = PasswordHelper.sha256hash(originalPassword);
            string newPasswordHashed = PasswordHelper.sha256hash(newPassword);

            // Update it on the server
            bool liSuccess = Global.navigationState.CropRecordsServer.ChangePassword(Global.navigationState.ClientDeviceUserDB.userid, originalPasswordHashed,
                                                                                        newPasswordHashed, Global.version);

            if (liSuccess)
            {
                System.Console.WriteLine("SyncServer.ChangePassword: Success");
                return liSuccess;
            }
            else
            {
                System.Console.WriteLine("SyncServer.ChangePassword: Not Successful");
                return liSuccess;
            }
        }

        /// <summary>
        /// Any exception, whether from opening the connection or from the update, becomes false.
        /// </summary>
        public static bool updateLocalPassword(string newPassword)
        {
            string newPasswordHashed = PasswordHelper.sha256hash(newPassword);
            
            // update on the device
            try
            {
                var db = new GlobalDatabase().getGlobalConnection();

                // The in-memory user record gets the new hash before the update, so it stays
                // changed even if Update then throws.
                Global.navigationState.ClientDeviceUserDB.password = newPasswordHashed;

                db.Update(Global.navigationState.ClientDeviceUserDB);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception occurred updating password on local database: " + e.Message);
                return false;
            }

            return true;
        }
    }
}
