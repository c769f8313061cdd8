// Stand-in for Firebase Analytics (Firebase.Analytics): each event is printed as one line; nothing is sent.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Console.WriteLine("Analytics event: " + name);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Console.WriteLine("Analytics event: " + name + " " + parameterName + "=" + parameterValue);
    }
}
