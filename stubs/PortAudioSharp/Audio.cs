// Stands in for PortAudioSharp (the C# PortAudio binding: PortAudioSharp.Audio and PortAudioSharp.PortAudio)
// and for the sound card behind it. There is one output device: Start() runs the stream callback
// from a background thread at the stream's own pace (framesPerBuffer frames at the sample rate),
// so Playback, the engine and the meters run as with a card; what the callback writes is dropped.
// Stop() and Dispose() end the stream.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace PortAudioSharp
{
    public static class PortAudio
    {
        public delegate PaStreamCallbackResult PaStreamCallbackDelegate(
            IntPtr input,
            IntPtr output,
            uint frameCount,
            ref PaStreamCallbackTimeInfo timeInfo,
            PaStreamCallbackFlags statusFlags,
            IntPtr userData);

        [StructLayout(LayoutKind.Sequential)]
        public struct PaStreamCallbackTimeInfo
        {
            public double inputBufferAdcTime;
            public double currentTime;
            public double outputBufferDacTime;
        }

        [Flags]
        public enum PaStreamCallbackFlags : uint
        {
        }

        public enum PaStreamCallbackResult
        {
            paContinue = 0,
        }
    }

    public class Audio : IDisposable
    {
        private readonly int m_inputChannels;
        private readonly int m_outputChannels;
        private readonly int m_sampleRate;
        private readonly uint m_framesPerBuffer;
        // Held here so the delegate stays alive while the stream runs.
        private readonly PortAudio.PaStreamCallbackDelegate m_callback;
        private Thread m_thread;
        private volatile bool m_running;

        public Audio(int inputChannels, int outputChannels, int sampleRate, uint framesPerBuffer, PortAudio.PaStreamCallbackDelegate callback)
        {
            m_inputChannels = inputChannels;
            m_outputChannels = outputChannels;
            m_sampleRate = sampleRate;
            m_framesPerBuffer = framesPerBuffer;
            m_callback = callback;
        }

        public void Start()
        {
            if (m_running)
                return;
            m_running = true;
            m_thread = new Thread(Run);
            m_thread.IsBackground = true;
            m_thread.Name = "PortAudio stream";
            m_thread.Start();
        }

        public void Stop()
        {
            m_running = false;
            Thread thread = m_thread;
            // Like Pa_StopStream, this returns once the callback in progress has finished; from
            // inside the callback the stream simply ends after it returns.
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join();
            m_thread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run()
        {
            IntPtr input = m_inputChannels > 0 ? Marshal.AllocHGlobal((int)(m_framesPerBuffer * m_inputChannels * sizeof(float))) : IntPtr.Zero;
            IntPtr output = Marshal.AllocHGlobal((int)(m_framesPerBuffer * m_outputChannels * sizeof(float)));
            try
            {
                if (input != IntPtr.Zero)
                    Marshal.Copy(new float[m_framesPerBuffer * m_inputChannels], 0, input, (int)(m_framesPerBuffer * m_inputChannels));
                double bufferSeconds = (double)m_framesPerBuffer / m_sampleRate;
                Stopwatch clock = Stopwatch.StartNew();
                long buffers = 0;
                while (m_running)
                {
                    PortAudio.PaStreamCallbackTimeInfo timeInfo = new PortAudio.PaStreamCallbackTimeInfo();
                    timeInfo.currentTime = clock.Elapsed.TotalSeconds;
                    timeInfo.inputBufferAdcTime = buffers * bufferSeconds;
                    timeInfo.outputBufferDacTime = (buffers + 1) * bufferSeconds;
                    PortAudio.PaStreamCallbackResult result = m_callback(input, output, m_framesPerBuffer, ref timeInfo, 0, IntPtr.Zero);
                    if (result != PortAudio.PaStreamCallbackResult.paContinue)
                    {
                        m_running = false;
                        break;
                    }
                    buffers++;
                    // The next buffer is due when the card would have played this one.
                    double wait = buffers * bufferSeconds - clock.Elapsed.TotalSeconds;
                    if (wait > 0)
                        Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(output);
                if (input != IntPtr.Zero)
                    Marshal.FreeHGlobal(input);
            }
        }
    }
}
