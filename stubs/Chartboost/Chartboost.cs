// Stand-in for the Chartboost ads SDK (plug-in not available here): interstitials, rewarded videos and more-apps pages that are ready as soon as they are cached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// A named place in the game where an ad is shown.
	/// </summary>
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		static Dictionary<string, CBLocation> locations = new Dictionary<string, CBLocation>();

		string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The location of that name (the same object for the same name); null or "Default" is Default.
		/// </summary>
		public static CBLocation locationFromName(string name)
		{
			if (name == null || name == Default.name)
			{
				return Default;
			}
			CBLocation location;
			if (!locations.TryGetValue(name, out location))
			{
				location = new CBLocation(name);
				locations[name] = location;
			}
			return location;
		}
	}

	/// <summary>
	/// Ad calls. There is no network here: caching makes that ad ready at once, showing one logs
	/// it, uses it up and raises its dismiss/complete event.
	/// </summary>
	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>What a finished rewarded video reports as its reward.</summary>
		public const int rewardedVideoReward = 1;

		static HashSet<string> interstitials = new HashSet<string>();
		static HashSet<string> rewardedVideos = new HashSet<string>();
		static HashSet<string> moreApps = new HashSet<string>();

		public static void cacheInterstitial(CBLocation location)
		{
			interstitials.Add(location.Name);
			if (didCacheInterstitial != null)
			{
				didCacheInterstitial(location);
			}
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitials.Contains(location.Name);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!interstitials.Remove(location.Name))
			{
				Debug.Log("Chartboost: no interstitial cached at " + location.Name);
				return;
			}
			Debug.Log("Chartboost: showing interstitial at " + location.Name);
			if (didDismissInterstitial != null)
			{
				didDismissInterstitial(location);
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideos.Add(location.Name);
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideos.Contains(location.Name);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (!rewardedVideos.Remove(location.Name))
			{
				Debug.Log("Chartboost: no rewarded video cached at " + location.Name);
				return;
			}
			Debug.Log("Chartboost: showing rewarded video at " + location.Name);
			if (didCompleteRewardedVideo != null)
			{
				didCompleteRewardedVideo(location, rewardedVideoReward);
			}
		}

		public static void cacheMoreApps(CBLocation location)
		{
			moreApps.Add(location.Name);
			if (didCacheMoreApps != null)
			{
				didCacheMoreApps(location);
			}
		}

		public static bool hasMoreApps(CBLocation location)
		{
			return moreApps.Contains(location.Name);
		}

		public static void showMoreApps(CBLocation location)
		{
			if (!moreApps.Remove(location.Name))
			{
				Debug.Log("Chartboost: no more-apps page cached at " + location.Name);
				return;
			}
			Debug.Log("Chartboost: showing more-apps page at " + location.Name);
		}
	}
}
