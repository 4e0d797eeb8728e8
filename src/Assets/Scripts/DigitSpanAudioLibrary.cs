/*
 * Hands out audio clips for digit sequences of two to seven digits, each length drawn from its own
 * inspector list in order. A counter for each length picks the next clip and then advances, so
 * repeated requests for one length return successive list entries until ResetAudioCounters rewinds
 * them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class DigitSpanAudioLibrary : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> digitSpan_2;
    [SerializeField]
    private List<AudioClip> digitSpan_3;
    [SerializeField]
    private List<AudioClip> digitSpan_4;
    [SerializeField]
    private List<AudioClip> digitSpan_5;
    [SerializeField]
    private List<AudioClip> digitSpan_6;
    [SerializeField]
    private List<AudioClip> digitSpan_7;

    /// <summary>
    /// Maps a digit count to the index of the next unused clip in that count's list; only keys 2
    /// through 7 exist.
    /// </summary>
    private Dictionary<int, int> retrievedAudiosCounter;

    public void ResetAudioCounters()
    {
        retrievedAudiosCounter = new Dictionary<int, int>()
        {
            { 2, 0 },
            { 3, 0 },
            { 4, 0 },
            { 5, 0 },
            { 6, 0 },
            { 7, 0 }
        };
    }

    public void Awake()
    {
        ResetAudioCounters();
    }

    /// <summary>
    /// Returns the clip at the current counter for numDigits and then advances that counter, so the
    /// third request for 4 digits since a reset returns digitSpan_4[2]. A count outside 2..7
    /// matches no case and returns null without touching any counter.
    /// </summary>
    public AudioClip GetAudioClip(int numDigits)
    {
        AudioClip audioClip = null;

        switch (numDigits)
        {
            case 2:
                audioClip = digitSpan_2[retrievedAudiosCounter[2]];
                retrievedAudiosCounter[2]++;
                break;
            case 3:
                audioClip = digitSpan_3[retrievedAudiosCounter[3]];
                retrievedAudiosCounter[3]++;
                break;
            case 4:
                audioClip = digitSpan_4[retrievedAudiosCounter[4]];
                retrievedAudiosCounter[4]++;
                break;
            case 5:
                audioClip = digitSpan_5[retrievedAudiosCounter[5]];
                retrievedAudiosCounter[5]++;
                break;
            case 6:
                audioClip = digitSpan_6[retrievedAudiosCounter[6]];
                retrievedAudiosCounter[6]++;
                break;
            case 7:
                audioClip = digitSpan_7[retrievedAudiosCounter[7]];
                retrievedAudiosCounter[7]++;
                break;
        }

        return audioClip;
    }
}
