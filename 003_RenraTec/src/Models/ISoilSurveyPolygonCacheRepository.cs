/*
 * Creates or fetches polygon cache entries, looked up by int instead of Guid.
 */
namespace RenraTec.Models
{
    public interface ISoilSurveyPolygonCacheRepository
    {
        ISoilSurveyPolygonCache GetByID(int polyID);
        ISoilSurveyPolygonCache CreateNew();
    }
}
