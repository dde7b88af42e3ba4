/*
 * Wraps Firebase Analytics event logging behind a lazily created single instance. It offers
 * overloads for no parameter, one int or double parameter, or a list of named parameters. Each
 * call is skipped when CanLog is false. Any exception thrown while building or sending is caught
 * and written to the Unity log instead of propagating. FirebaseParameters holds one name and value
 * and rejects any value that is not a string, long or double when it is constructed; the list
 * overload relies on that when converting each entry.
 */
using UnityEngine;
using System;

namespace Belritia.Analytics
{
	public class FirebaseAnalyticsAdapter
	{
		private static FirebaseAnalyticsAdapter instance;

		public static FirebaseAnalyticsAdapter Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FirebaseAnalyticsAdapter();
				}

				return instance;
			}
		}
		
		/// <summary>
		/// Public switch checked on every call; turning it off drops events without queueing them.
		/// </summary>
		public bool CanLog = true;

		public void LogEvent(string name, string parameterName, double parameterValue)
		{
            try
            {
                if (CanLog)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Firebase Error: " + e.Message);
            }
        }

        public void LogEvent(string name, string parameterName, int parameterValue)
        {
            try
            {
                if (CanLog)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Firebase Error: " + e.Message);
            }
        }

        public void LogEvent(string name)
        {
            try
            {
                if (CanLog)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Firebase Error: " + e.Message);
            }
        }

        public void LogEvent(string name, params FirebaseParameters[] parameters)
        {
            try
            {
                if (CanLog)
                {
                    // One slot per input parameter, filled in the same order.
                    Firebase.Analytics.Parameter[] parametersToSend = new Firebase.Analytics.Parameter[parameters.Length];

                    for (int i = 0; i < parameters.Length; ++i)
                    {
                        // Exact runtime types are compared, so a boxed int is not treated as a
                        // long; FirebaseParameters already throws for such values.
                        if (parameters[i].ParameterValue.GetType() == typeof(string))
                        {
                            string paramValue = parameters[i].ParameterValue.ToString();
                            parametersToSend[i] = new Firebase.Analytics.Parameter(parameters[i].ParameterName, paramValue);
                        }
                        else if (parameters[i].ParameterValue.GetType() == typeof(long))
                        {
                            // The value goes through its string form and back. For example, a
                            // boxed 42L becomes "42" and parses back to 42.
                            long paramValue = long.Parse(parameters[i].ParameterValue.ToString());
                            parametersToSend[i] = new Firebase.Analytics.Parameter(parameters[i].ParameterName, paramValue);
                        }
                        else if (parameters[i].ParameterValue.GetType() == typeof(double))
                        {
                            double paramValue = double.Parse(parameters[i].ParameterValue.ToString());
                            parametersToSend[i] = new Firebase.Analytics.Parameter(parameters[i].ParameterName, paramValue);
                        }
                    }

                    // All converted parameters are sent together as one event.
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parametersToSend);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Firebase Error: " + e.Message);
            }
        }
    }

	public class FirebaseParameters
	{
        public string ParameterName;
        public System.Object ParameterValue;

        public FirebaseParameters(string newName, System.Object newValue)
        {
            this.ParameterName = newName;
            this.ParameterValue = newValue;

            // A null value makes GetType throw here, so null is rejected as well.
            Type type = this.ParameterValue.GetType();

            if (type != typeof(string) && type != typeof(long) && type != typeof(double))
            {
                // An int such as 5 fails here; callers must pass 5L.
                throw new Exception("Unhandled type");
            }
        }
    }
}
