/*
 * Plays area-dependent background music as a sequence of song sections, each made of a base clip
 * and a matching piano clip started together. Start gathers the per-world name arrays into lists
 * indexed by area, loads the current area's clips from Resources and starts a random verse1.
 * Update waits until the base source stops, reloads clips if the area has changed, then picks a
 * random clip for the next section in a fixed progression. EnablePiano and DisablePiano switch
 * between two mixer snapshots, and turning the piano off also plays a random closing stinger.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace WildWestSaga.Audio
{
    public class MusicControl : MonoBehaviour
    {
        public AudioMixerSnapshot Base;
        public AudioMixerSnapshot WithPiano;

        /// <summary>
        /// Clips for the one-shot stinger played on StingSource when the piano turns off.
        /// </summary>
        public AudioClip[] closePianoStingers;

        [Header("World 1 Music")]
        public string[] verse1;
        public string[] verse1Piano;
        public string[] verse2;
        public string[] verse2Piano;
        public string[] chorus;
        public string[] chorusPiano;
        public string[] middle8;
        public string[] middle8Piano;

        [Header("World 2 Music")]
        public string[] verse1W2;
        public string[] verse1PianoW2;
        public string[] verse2W2;
        public string[] verse2PianoW2;
        public string[] chorusW2;
        public string[] chorusPianoW2;
        public string[] middle8W2;
        public string[] middle8PianoW2;

        /// <summary>
        /// Each list holds one name array per world, added in Start in world order.
        /// </summary>
        internal List<string[]> allVerse1 = new List<string[]>();
        internal List<string[]> allVerse1Piano = new List<string[]>();
        internal List<string[]> allVerse2 = new List<string[]>();
        internal List<string[]> allVerse2Piano = new List<string[]>();
        internal List<string[]> allChorus = new List<string[]>();
        internal List<string[]> allChorusPiano = new List<string[]>();
        internal List<string[]> allMiddle8 = new List<string[]>();
        internal List<string[]> allMiddle8Piano = new List<string[]>();
        /// <summary>
        /// Clips for the current area only, replaced by LoadCurrentAreaMusic; base and piano lists
        /// share indices, so a section always pairs matching clips.
        /// </summary>
        internal List<AudioClip> allCurrentVerse1 = new List<AudioClip>();
        internal List<AudioClip> allCurrentVerse1Piano = new List<AudioClip>();
        internal List<AudioClip> allCurrentVerse2 = new List<AudioClip>();
        internal List<AudioClip> allCurrentVerse2Piano = new List<AudioClip>();
        internal List<AudioClip> allCurrentChorus = new List<AudioClip>();
        internal List<AudioClip> allCurrentChorusPiano = new List<AudioClip>();
        internal List<AudioClip> allCurrentMiddle8 = new List<AudioClip>();
        internal List<AudioClip> allCurrentMiddle8Piano = new List<AudioClip>();

        /// <summary>
        /// Area used for the last load; Update compares it with area to detect a change.
        /// </summary>
        private int areaLastLoop;

        /// <summary>
        /// Name of the section now playing; Update switches on these exact strings.
        /// </summary>
        public string musicSection = string.Empty;

        public int area
        {
            get
            {
                // Wraps the game's area index over the number of worlds, so with two worlds areas
                // 0, 1, 2, 3 map to 0, 1, 0, 1. Valid only after Start fills allVerse1, because an
                // empty list makes the modulo divide by zero.
                return (GameManager.Instance.getCurrentAreaIndex() % allVerse1.Count);
            }
        }

        public AudioSource BaseSource;
        public AudioSource PianoSource;
        public AudioSource StingSource;

        /// <summary>
        /// Both are set to 0 in Start, so snapshot switches are immediate.
        /// </summary>
        float m_TransitionIn;
        float m_TransitionOut;

        /// <summary>
        /// Keeps repeated calls from restarting a transition or replaying the stinger.
        /// </summary>
        bool PianoEnabled;

        // Use this for initialization
        void Start()
        {
            // this build a list of all possible songs
            allVerse1.Add(verse1);
            // Index 0 is world 1 and index 1 is world 2, matching the values area returns.
            allVerse1.Add(verse1W2);
            allVerse1Piano.Add(verse1Piano);
            allVerse1Piano.Add(verse1PianoW2);

            allVerse2.Add(verse2);
            allVerse2.Add(verse2W2);
            allVerse2Piano.Add(verse2Piano);
            allVerse2Piano.Add(verse2PianoW2);

            allChorus.Add(chorus);
            allChorus.Add(chorusW2);
            allChorusPiano.Add(chorusPiano);
            allChorusPiano.Add(chorusPianoW2);

            allMiddle8.Add(middle8);
            allMiddle8.Add(middle8W2);
            allMiddle8Piano.Add(middle8Piano);
            allMiddle8Piano.Add(middle8PianoW2);
            // Must follow the list filling, because both area and the load read allVerse1.
            LoadCurrentAreaMusic();
            m_TransitionIn = 0f;
            m_TransitionOut = 0f;

            // One random index picks both the base and the piano clip, so the two layers stay
            // matched.
            int arrayPos = Random.Range(0, allCurrentVerse1.Count);
            BaseSource.clip = allCurrentVerse1[arrayPos];
            PianoSource.clip = allCurrentVerse1Piano[arrayPos];
            musicSection = "verse1";
            BaseSource.Play();
            PianoSource.Play();
        }

        public void LoadCurrentAreaMusic()
        {
            // Clips are loaded from Music/Area<n>/, where n is the wrapped area; the second world,
            // for example, loads from Music/Area1/.
            string path = "Music/Area" + area.ToString() + "/";

            allCurrentVerse1.Clear();
            // All eight loops run to the verse1 name count with one shared index, so each section
            // array for the area needs at least that many names, and base and piano lists stay
            // aligned.
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                // Resources.Load returns null for a name it cannot find, and that null is still
                // added.
                allCurrentVerse1.Add(Resources.Load<AudioClip>(path + allVerse1[area][i]));

            }

            allCurrentVerse1Piano.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentVerse1Piano.Add(Resources.Load<AudioClip>(path + allVerse1Piano[area][i]));

            }

            allCurrentVerse2.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentVerse2.Add(Resources.Load<AudioClip>(path + allVerse2[area][i]));

            }

            allCurrentVerse2Piano.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentVerse2Piano.Add(Resources.Load<AudioClip>(path + allVerse2Piano[area][i]));

            }

            allCurrentChorus.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentChorus.Add(Resources.Load<AudioClip>(path + allChorus[area][i]));

            }
            allCurrentChorusPiano.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentChorusPiano.Add(Resources.Load<AudioClip>(path + allChorusPiano[area][i]));

            }

            allCurrentMiddle8.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentMiddle8.Add(Resources.Load<AudioClip>(path + allMiddle8[area][i]));

            }
            allCurrentMiddle8Piano.Clear();
            for (int i = 0; i < allVerse1[area].Length; i++)
            {
                allCurrentMiddle8Piano.Add(Resources.Load<AudioClip>(path + allMiddle8Piano[area][i]));

            }

            // Recording the area stops Update from reloading until the area changes again.
            areaLastLoop = area;
        }

        void PlayClosePianoSting()
        {
            // The int overload of Random.Range excludes its upper bound, so any index it returns
            // is valid when the array is not empty.
            int randomIndex = Random.Range(0, closePianoStingers.Length);
            StingSource.clip = closePianoStingers[randomIndex];
            StingSource.Play();
        }
        // Update is called once per frame
        void Update()
        {
            // Only the base source is watched; the piano source is restarted alongside it.
            if (!BaseSource.isPlaying)
            {
                // An area change takes effect at the next section boundary, not in the middle of a
                // clip.
                if (areaLastLoop != area)
                {
                    LoadCurrentAreaMusic();
                }
                //verse1
                if (musicSection == "verse1")
                {
                    // The progression runs verse1, verse2, chorus, verse3, verse4, chorus2,
                    // chorus3, then verse1 or middle8, and middle8 returns to verse1. verse3 and
                    // verse4 reuse the verse1 and verse2 clips.
                    int arrayPos = Random.Range(0, allCurrentVerse2.Count);
                    BaseSource.clip = allCurrentVerse2[arrayPos];
                    PianoSource.clip = allCurrentVerse2Piano[arrayPos];
                    musicSection = "verse2";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "verse2")
                {
                    int arrayPos = Random.Range(0, allCurrentChorus.Count);
                    BaseSource.clip = allCurrentChorus[arrayPos];
                    PianoSource.clip = allCurrentChorusPiano[arrayPos];
                    musicSection = "chorus";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "chorus")
                {
                    int arrayPos = Random.Range(0, allCurrentVerse1.Count);
                    BaseSource.clip = allCurrentVerse1[arrayPos];
                    PianoSource.clip = allCurrentVerse1Piano[arrayPos];
                    musicSection = "verse3";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "verse3")
                {
                    int arrayPos = Random.Range(0, allCurrentVerse2.Count);
                    BaseSource.clip = allCurrentVerse2[arrayPos];
                    PianoSource.clip = allCurrentVerse2Piano[arrayPos];
                    musicSection = "verse4";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "verse4")
                {
                    int arrayPos = Random.Range(0, allCurrentChorus.Count);
                    BaseSource.clip = allCurrentChorus[arrayPos];
                    PianoSource.clip = allCurrentChorusPiano[arrayPos];
                    musicSection = "chorus2";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "chorus2")
                {
                    int arrayPos = Random.Range(0, allCurrentChorus.Count);
                    BaseSource.clip = allCurrentChorus[arrayPos];
                    PianoSource.clip = allCurrentChorusPiano[arrayPos];
                    musicSection = "chorus3";
                    BaseSource.Play();
                    PianoSource.Play();
                }
                else if (musicSection == "chorus3")
                {
                    // Random.Range(0, 2) returns 0 or 1, an even choice between going back to
                    // verse1 and playing middle8.
                    int arrayPos = Random.Range(0, 2);
                    if (arrayPos == 0)
                    {
                        arrayPos = Random.Range(0, allCurrentVerse1.Count);
                        BaseSource.clip = allCurrentVerse1[arrayPos];
                        PianoSource.clip = allCurrentVerse1Piano[arrayPos];
                        musicSection = "verse1";
                        BaseSource.Play();
                        PianoSource.Play();
                    }
                    else
                    {
                        arrayPos = Random.Range(0, allCurrentMiddle8.Count);
                        BaseSource.clip = allCurrentMiddle8[arrayPos];
                        PianoSource.clip = allCurrentMiddle8Piano[arrayPos];
                        musicSection = "middle8";
                        BaseSource.Play();
                        PianoSource.Play();
                    }
                }
                else if (musicSection == "middle8")
                {
                    int arrayPos = Random.Range(0, allCurrentVerse1.Count);
                    BaseSource.clip = allCurrentVerse1[arrayPos];
                    PianoSource.clip = allCurrentVerse1Piano[arrayPos];
                    musicSection = "verse1";
                    BaseSource.Play();
                    PianoSource.Play();
                }


            }
        }

        public void EnablePiano()
        {
            if (!PianoEnabled)
            {
                // Moves the mixer to the WithPiano snapshot over m_TransitionIn seconds.
                WithPiano.TransitionTo(m_TransitionIn);
                PianoEnabled = true;
            }
        }

        public void DisablePiano()
        {
            if (PianoEnabled)
            {
                // The stinger plays only when the piano actually switches off, not on repeated
                // DisablePiano calls.
                Base.TransitionTo(m_TransitionOut);
                PlayClosePianoSting();
                PianoEnabled = false;
            }
        }
    }
}
