// Stand-in for the Google Mobile Ads plug-in's Gender (plug-in not available here): the targeting gender of an ad request.
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}
