/*
 * Declares what an analytics module provides: logging events with optional parameters, screens and
 * errors, and setting user properties and the user id.
 */
using UnityEngine;
using System;

namespace Belravio {
	public interface AnalyticsModule : CallbackObject, ManagerModule {
		void LogEvent (string name);

		void LogEvent (string name, params AnalyticsParameter[] parameters);

		void LogScreen (string screen);

		void LogError (string name, string error);

		void LogError (string name, Exception exception);

		void SetUserProperty (string name, string property);

		void SetUserId (string userId);
	}
}
