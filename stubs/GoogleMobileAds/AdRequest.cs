// Stand-in for the Google Mobile Ads plug-in's AdRequest (plug-in not available here): a request whose targeting is accepted and not used.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// An ad request. The targeting the builder takes changes nothing here.
	/// </summary>
	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				return this;
			}

			public Builder SetBirthday(DateTime birthday)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
