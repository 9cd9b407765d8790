/*
 * Declares what a reverb offers: room and mix settings, mono or stereo processing one sample per
 * call, and queries for tail length, impulse response and early reflections.
 */
using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// <summary>
    /// The reverbs the reverb module and the impulse response display work with.
    /// </summary>
    public interface IReverb
    {
        float RoomSize { get; set; }
        float Damping { get; set; }
        float Wet { get; set; }
        float Dry { get; set; }
        float Width { get; set; }
        float Density { get; set; }
        /// <summary>
        /// Read-only through this interface, unlike the settings above it.
        /// </summary>
        float EarlyReflectionsInMs { get; }

        void Mute();
        float Tick(float input);
        void Tick(float inputL, float inputR, out float outputL, out float outputR);
        int CalculateTailLength();
        List<float> GetIR(float dur, float sampleRate);
        Dictionary<float, float> GetEarlyReflections(float rollOffDB = -60);
    }
}
