/*
 * Keeps run counters in PlayerPrefs so they survive restarts. It shows an ad only after the free
 * runs are used up, and after that once every showAdEvery+1 calls.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MSingleton<AdManager> {

    public int numberOfFreeRuns = 3;
    public int showAdEvery = 1;

    public void ShowAd () {

        int totalRuns = PlayerPrefs.GetInt ("AdManager_totalRuns", 0);
        if (totalRuns < numberOfFreeRuns) {

            totalRuns++;
            PlayerPrefs.SetInt ("AdManager_totalRuns", totalRuns);
            return;
        }

        int localRuns = PlayerPrefs.GetInt ("AdManager_localRuns", 0);
        if (localRuns < showAdEvery) {

            localRuns++;
            PlayerPrefs.SetInt ("AdManager_localRuns", localRuns);
            return;
        }

        // Example with the defaults: calls 1 to 3 are free, call 4 skips, call 5 shows, 6 skips
        // and 7 shows.
        localRuns = 0;
        PlayerPrefs.SetInt ("AdManager_localRuns", localRuns);
        Advertisement.Show ();

    }

}
