using System.Collections.Generic;

namespace GameSynth.DSP.Synthesis.Footsteps {
    /// <summary>
    /// Represents the character that walks on the ground.
    /// </summary>
    class FootstepsCharacter {
        /// <summary>
        /// Parallel lists: every voice gets a matching delay entry, so their indices stay aligned.
        /// </summary>
        private List<FootstepsVoice> m_voice;
        private List<int> m_delay;
        private int m_index;
        /// <summary>
        /// The panner is created here, but the shown Tick does not use it.
        /// </summary>
        private StereoConstantPowerPanner m_panner;
        
        /// <summary>
        /// Creates a new character.
        /// </summary>
        public FootstepsCharacter() {
            m_voice = new List<FootstepsVoice>();
            m_delay = new List<int>();
            m_index = 0;
            m_panner = new StereoConstantPowerPanner();
        }
        /// <summary>
        /// Gets and sets the walking speed.
        /// </summary>
        public float WalkingSpeed { get; set; }
        /// <summary>
        /// Gets and sets the panning.
        /// </summary>
        public float Panning { get; set;
        }
        /// <summary>
        /// Adds a voice to this character.
        /// </summary>
        public void Add(FootstepsVoice voice) {
            // The delay starts at zero, so a new voice has no offset.
            m_voice.Add(voice);
            m_delay.Add(0);
        }

        /// <summary>
        /// Only advances the sample counter. The left and right values are left as passed in.
        /// </summary>
        public void Tick(ref float left, ref float right) {
            m_index++;
        }
    }
}
