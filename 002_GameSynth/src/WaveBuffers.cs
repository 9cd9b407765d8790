/*
 * Collects float samples into named in-memory buffers and writes each one as a mono 16-bit wave
 * file at the global sample rate. Add creates a buffer on first use, appends until it holds Size
 * samples, then writes it to the output folder. WriteAllBuffers writes every buffer, however full.
 */
using System.IO;
using System.Collections.Generic;

namespace GameSynth
{
    public static class WaveBuffers
    {
        static Dictionary<string, List<float>> m_buffers = new Dictionary<string, List<float>>();

        static string m_outputFolder = @"T:\Projects\GameSynth\Tool\Debug";
        public static string OutputFolder
        {
            set
            {
                m_outputFolder = value;
            }
        }

        static uint   m_size = 0x00015888;//  44,100*2
        public static uint Size
        {
            set
            {
                m_size = value;
            }
        }



        public static void Add( string buffer, float value )
        {
            if ( !m_buffers.ContainsKey( buffer ) )
                m_buffers.Add( buffer, new List<float>() );
            
            // Once a buffer is full, later samples are dropped, so Add writes each buffer at most
            // once while Size stays the same.
            if ( m_buffers[buffer].Count == m_size )
                return;

            m_buffers[buffer].Add( value );

            if ( m_buffers[buffer].Count == m_size ) 
                WriteBuffer( buffer );
        }

        /// <summary>
        /// Writes a caller-supplied array to a full path instead of a named buffer.
        /// </summary>
        public static bool WriteBuffer( string path, float[] buffer )
        {
            WaveFile wfBuffer = new WaveFile( buffer, (uint)Globals.Settings.SampleRate, 1, 0 );
            if ( wfBuffer.Write( path, 16 ) != WaveFile.Result.Success )
                return false;

            return true;
        }

        public static bool WriteBuffer( string name )
        {
            if ( !m_buffers.ContainsKey( name ) )
                return false;

            string path = m_outputFolder + Path.DirectorySeparatorChar + name + ".wav";

            // A partly filled buffer is written with however many samples it holds.
            WaveFile wfBuffer = new WaveFile( m_buffers[name].ToArray(), (uint)Globals.Settings.SampleRate, 1, 0 );
            if ( wfBuffer.Write( path, 16 ) != WaveFile.Result.Success )
                return false;

            return true;
        }

        public static void WriteAllBuffers()
        {
            foreach ( KeyValuePair<string, List<float>> buffer in m_buffers )
                WriteBuffer( buffer.Key );
        }
    }
}
