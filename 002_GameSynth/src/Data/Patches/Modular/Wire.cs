/*
 * Records one connection from an output plug of one module instance to an input plug of another.
 * Each module is identified by Guid and each plug by name, and a GraphicsPath for drawing starts
 * as null. ToString resolves the Guids through the current global patch into readable text.
 */
using System;
using System.Drawing.Drawing2D;

namespace GameSynth.Data.Patches.Modular
{
    public class Wire
    {
        // source module information
        private System.Guid m_sourceModule = System.Guid.Empty;
        private string m_sourcePlug = "";

        // export module information
        private System.Guid m_destModule = System.Guid.Empty;
        private string m_destPlug = "";

        // wire info
        private GraphicsPath m_wirePath;

        public System.Guid SourceModule
        {
            get { return m_sourceModule; }
            set { m_sourceModule = value;  }
        }

        public System.Guid DestModule
        {
            get { return m_destModule; }
            set { m_destModule = value; }
        }

        public string SourcePlug
        {
            get { return m_sourcePlug; }
            set { m_sourcePlug = value; }
        }

        public string DestPlug
        {
            get { return m_destPlug; }
            set { m_destPlug = value; }
        }

        /// <summary>
        /// Cached drawing path; null after construction until a caller assigns it.
        /// </summary>
        public GraphicsPath WirePath
        {
            get { return m_wirePath; }
            set { m_wirePath = value; }
        }

        public Wire(Guid sourceModule, string sourcePlug, Guid destModule, string destPlug)
        {
            m_sourceModule = sourceModule;
            m_destModule = destModule;
            m_sourcePlug = sourcePlug;
            m_destPlug = destPlug;
            m_wirePath = null;
        }

        public override string ToString()
        {
            string outputString = "";

            // Module names are looked up in Globals.Patch; if that is not a ModularPatch, the
            // result is an empty string.
            ModularPatch thisPatch = Globals.Patch as ModularPatch;

            if (thisPatch == null)
            {
                return outputString;
            }

            // The text reads "source name:plug -> dest name:plug", for example "Envelope:output ->
            // Scale Offset:input".
            outputString = thisPatch.GetModuleInstance(m_sourceModule).Name + ":" + m_sourcePlug + " -> " + thisPatch.GetModuleInstance(m_destModule).Name + ":" + m_destPlug;

            return outputString;
        }
    }
}
