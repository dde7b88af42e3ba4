// Stand-in for Firebase's FirebaseApp and DependencyStatus (no SDK here): the dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// An already completed task answering Available.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
