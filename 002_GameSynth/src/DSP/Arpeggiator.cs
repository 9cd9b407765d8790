/*
 * Steps through a list of pitch offsets at a tempo-derived rate. Tick gives a pitch multiplier per
 * audio sample and Process gives one per control-rate slot, and both raise NewNoteEvent whenever a
 * note boundary is crossed. Init must run after BPM, Division, NumNotes and Notes are set, because
 * it turns them into the note length in samples and the multiplier table, and resets every
 * counter. OneShot stops after NumNotes notes, Looping wraps back to note 0, and Off produces
 * nothing.
 */
using System;

namespace GameSynth.DSP
{
    /*
        Arpeggiator
        ========
        A device that iterates through a tunings as defined in mode and the ratios.
    */
    public class Arpeggiator
    {
        #region attribute properties
        public ArpMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
            }
        }

        public uint BPM
        {
            get
            {
                return m_bpm;
            }
            set
            {
                m_bpm = value;
            }
        }

        public uint NumNotes
        {
            get
            {
                return m_numNotes;
            }
            set
            {
                m_numNotes = value;
            }
        }

        public float[] Notes
        {
            get
            {
                return m_notes;
            }
            set
            {
                m_notes = value;
            }
        }

        public uint Division
        {
            get
            {
                return m_division;
            }
            set
            {
                m_division = value;
            }
        }

        public int CurrentNote
        {
            get
            {
                return m_numNotesPlayed;
            }
            set
            {
                m_numNotesPlayed = value;
            }
        }
        #endregion
        
        public enum ArpMode{ Off = 0 ,OneShot, Looping}

        public delegate void ArpNoteEventHandler(object sender, CounterEventArgs e);

        private const ushort kMaxNotes = 16;

        /// <summary>
        /// m_index counts samples inside the current note, while m_sampleIndex counts samples since
        /// Init and is used to timestamp events.
        /// </summary>
        uint m_index = 0, m_sampleIndex = 0;
        int m_numNotesPlayed = 0;
        uint m_samplesPerNote;
        float[] m_notes = new float[kMaxNotes];
        uint m_numNotes = 8;
        ArpMode m_mode;
        uint m_bpm = 120;
        uint m_division = 8;
        float[] m_pitchScaling = new float[kMaxNotes];
        public void Init()
        {
            float secsPerMinute = 60;
            float sampleRate =(float)Globals.Settings.SampleRate ;
            float beatsPerMinute = m_bpm;
            float beatsPerNote = 4;
            // The value is samples per minute: 60 × 48000 = 2,880,000, which at 120 BPM gives
            // 24000 samples per beat, 96000 per four-beat measure and, with Division 8, 12000
            // samples per note.
            float samplesPerSecond = (float)(secsPerMinute * sampleRate);
            float samplesPerBeat = samplesPerSecond / beatsPerMinute;
            float samplesPerMeasure = samplesPerBeat * beatsPerNote;
            float division = m_division;
            float samplesPerNote = (samplesPerMeasure / division);
            m_samplesPerNote = (uint)samplesPerNote;
            //convert note ratios to pitch multiplier.
            for(uint i =0; i < m_numNotes; i++ )
            {
                // Notes are semitone offsets turned into 2^(n/12), so 12 gives 2.0 (an octave up),
                // 0 gives 1.0 and -12 gives 0.5; only the first m_numNotes slots are filled.
                m_pitchScaling[i]= (float)Math.Pow(2.0, m_notes[i]*100.0f / 1200.0f);
            }
            m_index = 0;
            m_numNotesPlayed = 0;
            m_sampleIndex = 0;
        }

        public event ArpNoteEventHandler NewNoteEvent;

        /// <summary>
        /// Returns the current note's multiplier, or -1 when the mode is Off or a OneShot sequence
        /// has finished. The note advances after m_samplesPerNote calls, and the event reports the
        /// new note index and the sample count at that boundary.
        /// </summary>
        public float Tick()
        {
            float pitchRatio = -1;

            if (m_mode != ArpMode.Off)
                if (m_numNotesPlayed < m_numNotes)
                {
                    pitchRatio = m_pitchScaling[m_numNotesPlayed];
                    m_index++;

                    if (m_index == m_samplesPerNote)
                    {
                        m_index = 0;
                        m_numNotesPlayed++;

                        if (m_numNotesPlayed == m_numNotes && m_mode == ArpMode.Looping)//end of sequence
                        {
                            m_numNotesPlayed = 0;//start again
                        }

                        RaiseEvent((uint)m_numNotesPlayed, m_sampleIndex);
                    }
                    m_sampleIndex++;
                }

            return pitchRatio;
        }

        /// <summary>
        /// Fills each slot of buffer with the current multiplier, each slot standing for a2kRate
        /// audio samples. processedLength reports the slots written: 0 when Off, and fewer than
        /// buffer.Length when a OneShot sequence ends, leaving the remaining slots untouched.
        /// </summary>
        public void Process(float[] buffer, out int processedLength, int a2kRate = 1)
        {
            processedLength = 0;

            if (m_mode == ArpMode.Off)
                return;

            uint upSample = (uint)a2kRate;

            while (processedLength != buffer.Length)
            {
                if (m_numNotesPlayed >= m_numNotes)
                    return;

                buffer[processedLength] = m_pitchScaling[m_numNotesPlayed];

                m_index += upSample;

                if (m_index >= m_samplesPerNote)
                {
                    // The overshoot past the boundary places the event on the exact sample: with
                    // 12000 samples per note and a2kRate 64, m_index reaches 12032, keeps 32 as
                    // the start of the next note, and the event time is the updated sample count
                    // minus 32.
                    uint localRemainder = m_index - m_samplesPerNote;

                    m_index =  m_index - ((m_index/m_samplesPerNote)*m_samplesPerNote);

                    m_numNotesPlayed++;

                    if (m_mode == ArpMode.Looping && m_numNotesPlayed == m_numNotes)//end of sequence
                    {
                        m_numNotesPlayed = 0;//start again
                    }

                    m_sampleIndex += upSample;

                    RaiseEvent((uint)m_numNotesPlayed, m_sampleIndex - localRemainder);
                }
                else
                {
                    m_sampleIndex += upSample;
                }
                processedLength++;
            }
        }

        public float GetDuration()
        {
            // For example, 12000 samples per note × 8 notes / 48000 Hz = 2 seconds for one pass of
            // the sequence.
            return ((float)m_samplesPerNote * m_numNotes)/Globals.Settings.SampleRate;
        }

        void RaiseEvent(uint noteNumber, uint time)
        {
            if(NewNoteEvent != null)
            {
                CounterEventArgs e = new CounterEventArgs(noteNumber, time);
                NewNoteEvent(this, e);
            }
        }
    }
}
