/*
 * Static shared Firebase state: the service instance, a token that starts empty, and a messaging
 * flag that defaults to on.
 */
using System;
namespace BelroVan.FireBase
{

    public static class FirebaseGlobal
    {

        public static ICRFireBase CRFireBase { get; set; }

        public static String FirebaseToken { get; set; } = "";


        public static bool EnableMessaging { get; set; } = true;

    }
}
