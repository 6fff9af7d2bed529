/*
 * Exposes one shared CRNotificationRouterObject, created once when the type initializes, as
 * Router.
 */
namespace BelroVan
{
    public static class CRNotificationRouter
    {
        public static CRNotificationRouterObject Router { get { return router; } }

        static CRNotificationRouterObject router = new CRNotificationRouterObject();
    }
}
