// Stand-in for the Google Mobile Ads plug-in's AdFailedToLoadEventArgs (plug-in not available here): why a load failed.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}
}
