/*
 * Declares the contract for an equaliser built from MultiTypesEQFilter instances: input and output
 * gain around the filter list, per-sample Tick and in-place block Process, preset curves, and
 * setters and getters for one filter's gain, frequency, Q, type and enable flag, picked by integer
 * index. It holds no state or code; every member is abstract, so all behaviour comes from
 * subclasses.
 */
using System.Collections.Generic;

namespace GameSynth.DSP
{
    public abstract class AbstractEQ
    {
        public enum CurvePreset
        {
            /// <summary>
            /// Flat is pinned to 0, so it is also the enum's default value; the other presets
            /// follow as 1 to 4.
            /// </summary>
            Flat = 0,
            BassCut,
            BassBoost,
            TrebleCut,
            TrebleBoost
        }

        public abstract List<MultiTypesEQFilter> Filters { get; set; }

        public abstract float InputGain { get; set; }
        public abstract float OutputGain { get; set; }

        public abstract float Tick(float input);

        public abstract void Process(float[] audioData, int inputLength, int channel, int a2kRate);

        public abstract void UseCurvePreset(CurvePreset preset);
        public abstract void UpdateFrequency(int index, float frequency);
        public abstract void UpdateGain(int index, float gain);
        public abstract void UpdateFilter(int index, float gain, float frequency);
        public abstract void UpdateFilter(int index, float gain, float frequency, float Q);
        public abstract void UpdateQ(int index, float Q);
        public abstract void UpdateType(int index, MultiTypesEQFilter.FilterType type);
        public abstract void EnableFilter(int index, bool isEnabled);
        public abstract float GetGain(int index);
        public abstract float GetFrequency(int index);
        public abstract float GetQ(int index);
        public abstract MultiTypesEQFilter.FilterType GetFilterType(int index);
        public abstract bool IsEnableFilter(int index);
    }
}
