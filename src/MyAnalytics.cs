/*
 * A static wrapper that forwards event names, with optional parameters, to Unity Analytics'
 * CustomEvent. The constants hold event names for rewarded ads, level completion and game start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

	public class MyAnalytics {
		public const string AdvertisementRewardedCompleted = "Advertisement/RewardedCompleted";
		public const string ProgressLevelCompleted = "Progress/LevelCompleted";
		public const string ProgressGameInitialized = "Progress/GameInitialized";

		public static void CustomEvent(string eventName) {
			Analytics.CustomEvent(eventName);
		}

		public static void CustomEvent(string eventName, IDictionary<string, object> p) {
			Analytics.CustomEvent(eventName, p);
		}
}
