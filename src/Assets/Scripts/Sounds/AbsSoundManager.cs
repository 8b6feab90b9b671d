/*
 * Generic singleton base that plays AudioSources found by GameObject name in audioSources, the
 * list that subclasses fill. Music and effects each pass through a tracking list capped at ten
 * entries. Each start records Time.time in playTimes, and a non-looping source also gets a stop
 * scheduled after its clip length, which fires only if no later start has replaced that timestamp.
 * The toggle flag is checked before every plain or delayed play, but the positioned-effect
 * coroutines never read it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Jalrinor.Sounds
{
    public class AbsSoundManager<TInstance> : jalriNor.Unity.SingletonScript<TInstance>
        where TInstance : AbsSoundManager<TInstance>
    {
        /// <summary>
        /// Caps for currentMusics and currentEffects, enforced by Enqueue.
        /// </summary>
        private int musicCount = 10;
        private int effectCount = 10;

        /// <summary>
        /// Lookups return the first source whose name matches, so a duplicate name hides later
        /// entries.
        /// </summary>
        public List<AudioSource> audioSources = new List<AudioSource>();
        /// <summary>
        /// Sources are listed oldest first. StopAllMusic and StopAllEffect stop them but leave them
        /// listed; only StopMusic, StopEffect, the delayed stops or eviction remove them.
        /// </summary>
        public List<AudioSource> currentMusics = new List<AudioSource>();
        public List<AudioSource> currentEffects = new List<AudioSource>();

        public bool toggle = true;
        /// <summary>
        /// Last start time for each source; the delayed-stop coroutines compare against it to skip
        /// stale timers.
        /// </summary>
        private Dictionary<AudioSource, float> playTimes = new Dictionary<AudioSource, float>();

        public virtual bool IsPlaying(string name)
        {
            return IsPlaying(GetAudioSource(name));
        }

        #region

        public virtual void PlayMusic(string name)
        {
            if(toggle)
                PlayMusic(GetAudioSource(name));
        }

        public virtual void StopMusic(string name)
        {
            StopMusic(GetAudioSource(name));
        }
        /// <summary>
        /// 暂停背景音乐，在下次播放的时候支持继续播放
        /// </summary>
        public virtual void PauseMusic(string name)
        {
            PauseMusic(GetAudioSource(name));
        }
        /// <summary>
        /// 停止所有背景音乐播放
        /// </summary>
        public virtual void StopAllMusic()
        {
            for (int i = 0; i < currentMusics.Count; i++)
            {
                currentMusics[i].Stop();
            }
        }
        /// <summary>
        /// 播放音效
        /// </summary>
        public virtual void PlayEffect(string name)
        {
            if(toggle)
                PlayEffect(GetAudioSource(name));
        }

        /// <summary>
        /// Toggle is not checked here but when the delay ends, inside the private PlayEffect.
        /// </summary>
        public virtual void PlayEffect(string name,float delay)
        {
            PlayEffectDelay(GetAudioSource(name), delay);
        }

        /// <summary>
        /// The new volume stays on the source for later plays. An unknown name sets nothing, and
        /// the play call returns on null.
        /// </summary>
        public virtual void PlayEffect(float volume, string name)
        {
            AudioSource audioSource = GetAudioSource(name);
            if (audioSource != null)
                audioSource.volume = volume;
            PlayEffect(audioSource);
        }
        /// <summary>
        /// 播放音效队列，等上个音效播放完成再播放下一个音效
        /// </summary>
        public virtual void PlayEffectQueue(params string[] names)
        {
            AudioSource[] audioSources = new AudioSource[names.Length];

            for (int i = 0; i < names.Length; i++)
            {
                audioSources[i] = GetAudioSource(names[i]);
            }

            PlayEffectQueue(audioSources);
        }
        /// <summary>
        /// 停止音效播放
        /// </summary>
        public virtual void StopEffect(string name)
        {
            StopEffect(GetAudioSource(name));
        }
        /// <summary>
        /// 暂停音效播放
        /// </summary>
        public virtual void PauseEffect(string name)
        {
            PauseEffect(GetAudioSource(name));
        }
        /// <summary>
        /// 停止所有音效播放
        /// </summary>
        public virtual void StopAllEffect()
        {
            for (int i = 0; i < currentEffects.Count; i++)
            {
                currentEffects[i].Stop();
            }
        }

        public virtual void PlayEffect(string name, Vector3 position)
        {
            PlayEffect(GetAudioSource(name), position);
        }

        public virtual void PlayEffect(string name, Vector3 position, float delay)
        {
            PlayEffect(GetAudioSource(name), position, delay);
        }

        public virtual void PlayEffect(AudioSource audioSource, Vector3 position)
        {
            StartCoroutine(PlayEffectC(audioSource, position));
        }

        /// <summary>
        /// Plays a clone rather than the registered source, so several positioned copies can
        /// overlap. The clone is tracked in currentEffects, waits for the original clip's length,
        /// then is removed and destroyed. A null source does nothing.
        /// </summary>
        public virtual IEnumerator PlayEffectC(AudioSource audioSource, Vector3 position)
        {
            if (audioSource != null)
            {
                GameObject go = Instantiate(audioSource.gameObject) as GameObject;

                go.transform.parent = transform;
                go.transform.position = position;

                AudioSource newAudioSource = go.GetComponent<AudioSource>();
                newAudioSource.Play();

                Enqueue(newAudioSource, currentEffects, effectCount);

                yield return new WaitForSeconds(audioSource.clip.length);

                Dequeue(newAudioSource, currentEffects);

                Destroy(go);
            }
        }

        public virtual void PlayEffect(AudioSource audioSource, Vector3 position, float delay)
        {
            StartCoroutine(PlayEffectC(audioSource, position, delay));
        }

        public virtual IEnumerator PlayEffectC(AudioSource audioSource, Vector3 position, float delay)
        {
            yield return new WaitForSeconds(delay);

            PlayEffect(audioSource, position);
        }

        /// <summary>
        /// Compares names exactly and returns null when nothing matches; every caller handles null.
        /// </summary>
        private AudioSource GetAudioSource(string name)
        {
            for (int i = 0; i < audioSources.Count; i++)
            {
                AudioSource audioSource = audioSources[i];
                if (audioSource.name.Equals(name))
                {
                    return audioSource;
                }
            }

            return null;
        }

        private bool IsPlaying(AudioSource audioSource)
        {
            if (audioSource == null)
                return false;

            return audioSource.isPlaying;
        }
        /// <summary>
        /// Unlike PlayEffect, this does not check isPlaying, so replaying a running track restarts
        /// it and refreshes its timestamp.
        /// </summary>
        private void PlayMusic(AudioSource audioSource)
        {
            if (!toggle) return;
            if (audioSource == null)
                return;

            Enqueue(audioSource, currentMusics, musicCount);
            audioSource.Play();
            // The timestamp must be written before the stop is scheduled, because StopMusicDelayC
            // reads this entry at once, before its first yield.
            playTimes[audioSource] = Time.time;

            if (!audioSource.loop)
                StopMusicDelay(audioSource, audioSource.clip.length);
        }
        private void PlayMusicDelay(AudioSource audioSource, float delay)
        {
            StartCoroutine(PlayMusicDelayC(audioSource, delay));
        }
        private IEnumerator PlayMusicDelayC(AudioSource audioSource, float delay)
        {
            yield return new WaitForSeconds(delay);

            PlayMusic(audioSource);
        }
        private void StopMusic(AudioSource audioSource)
        {
            if (audioSource == null)
                return;

            audioSource.Stop();
            Dequeue(audioSource, currentMusics);
        }
        private void StopMusicDelay(AudioSource audioSource, float delay)
        {
            StartCoroutine(StopMusicDelayC(audioSource, delay));
        }
        private IEnumerator StopMusicDelayC(AudioSource audioSource, float delay)
        {
            // Example: a 4 s track started at t=10 and restarted at t=12 leaves the timestamp at
            // 12. The first timer wakes at 14, sees 12 ≠ 10 and does nothing; the second timer
            // stops the track at 16.
            float played = playTimes[audioSource];
            yield return new WaitForSeconds(delay);

            if (playTimes[audioSource] == played) // 其间再次播放的, 由那次的计时停止
                StopMusic(audioSource);
        }
        private void PauseMusic(AudioSource audioSource)
        {
            if (audioSource == null)
                return;

            audioSource.Pause();
        }

        private void PlayEffectQueue(params AudioSource[] audioSources)
        {
            // Each effect starts 0.2 s after the summed lengths of the earlier clips, so clips of
            // 1 s and 2 s followed by a third start at 0.2, 1.2 and 3.2 s. Null entries are
            // skipped and add no time.
            float delay = 0;

            for (int i = 0; i < audioSources.Length; i++)
            {
                AudioSource audioSource = audioSources[i];

                if (audioSource == null)
                    continue;

                PlayEffectDelay(audioSource, delay + 0.2f);

                delay += audioSource.clip.length;
            }
        }

        private void PlayEffectDelay(AudioSource audioSource, float delay)
        {
            StartCoroutine(PlayEffectDelayC(audioSource, delay));
        }

        private IEnumerator PlayEffectDelayC(AudioSource audioSource, float delay)
        {
            yield return new WaitForSeconds(delay);

            PlayEffect(audioSource);
        }

        private void PlayEffect(AudioSource audioSource)
        {
            if (!toggle) return;
            // A source that is already playing is not restarted, so one effect cannot overlap
            // itself. Overlap needs separate copies or the positioned clone.
            if (audioSource == null || audioSource.isPlaying)
                return;

            Enqueue(audioSource, currentEffects, effectCount);
            audioSource.Play();
            playTimes[audioSource] = Time.time;

            if (!audioSource.loop)
                StopEffectDelay(audioSource, audioSource.clip.length);
        }
        private void StopEffect(AudioSource audioSource)
        {
            if (audioSource == null)
                return;

            audioSource.Stop();
            Dequeue(audioSource, currentEffects);
        }
        private void StopEffectDelay(AudioSource audioSource, float delay)
        {
           StartCoroutine(StopEffectDelayC(audioSource, delay));
        }
        private IEnumerator StopEffectDelayC(AudioSource audioSource, float delay)
        {
            float played = playTimes[audioSource];
            yield return new WaitForSeconds(delay);

            if (playTimes[audioSource] == played) // 其间再次播放的, 由那次的计时停止
                StopEffect(audioSource);
        }
        private void PauseEffect(AudioSource audioSource)
        {
            if (audioSource == null)
                return;

            audioSource.Pause();
        }
        /// <summary>
        /// Adding a source that is already listed changes nothing. At the cap, the entry at index 0
        /// is stopped and removed first, so an eleventh effect stops the earliest one still
        /// tracked.
        /// </summary>
        private void Enqueue(AudioSource audioSource, List<AudioSource> list, int maxCount)
        {
            if (audioSource != null && list != null)
            {
                if (!list.Contains(audioSource))
                {
                    if (list.Count >= maxCount)
                    {
                        AudioSource oldest = list[0];
                        oldest.Stop();
                        list.Remove(oldest);
                    }
                    list.Add(audioSource);
                }
            }
        }
        private void Dequeue(AudioSource audioSource, List<AudioSource> list)
        {
            if (audioSource != null && list != null)
            {
                if (list.Contains(audioSource))
                {
                    list.Remove(audioSource);
                }
            }
        }

        #endregion
    }
}
