/*
 * Keeps counts of how often an output plug of one module type has been wired to an input plug of
 * another, keyed by module and plug names. The counts are saved as XML under the local application
 * data folder. Update adds a patch's wires to the counts, Read replaces them with the file's
 * contents, and Write stores them back. GetMostLikelyWire uses the counts to propose a wire from a
 * module's first output to a candidate module's most used free input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace GameSynth.Data.Patches.Modular
{
  /// <summary>
  /// Statistical information about the typical user wiring
  /// </summary>
  public class WiringStats
  {
    /// <summary>
    /// Key of the stats map. Equals and GetHashCode compare by the two names, so ContainsKey finds
    /// an entry from a newly built WireSource.
    /// </summary>
    private class WireSource
    {
      public string ModuleName = "";
      public string PlugName = "";

      public WireSource(string module, string plug)
      {
        ModuleName = module;
        PlugName = plug;
      }

      public override bool Equals(object obj)
      {
        WireSource other = obj as WireSource;
        return other != null && other.ModuleName == ModuleName && other.PlugName == PlugName;
      }

      public override int GetHashCode()
      {
        // Null names hash as empty strings, and the two name hashes are combined by XOR.
        return (ModuleName ?? "").GetHashCode() ^ (PlugName ?? "").GetHashCode();
      }
    }

    /// <summary>
    /// One recorded destination of a source plug, with the number of times that pairing was seen.
    /// </summary>
    private class WireDestination
    {
      public uint Count;
      public string ModuleName = "";
      public string PlugName = "";
      public WireDestination(string module, string plug, uint count = 1)
      {
        ModuleName = module;
        PlugName = plug;
        Count = count;
      }
    }


    /// <summary>
    /// Where wiring stats reside
    /// </summary>
    public static readonly string MODULAR_WIRING_FILE = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar +
      "Kelvane" + Path.DirectorySeparatorChar +
      "GameSynth" + Path.DirectorySeparatorChar +
      "ModularWiring.dat";

    /// <summary>
    /// Null until Update or Read creates it; Write needs it non-null.
    /// </summary>
    private Dictionary<WireSource, List<WireDestination>> m_wireStats;

    public void Update(ref ModularPatch patch)
    {
      // Created on demand so Update works without a prior Read.
      if (m_wireStats == null)
      {
        m_wireStats = new Dictionary<WireSource, List<WireDestination>>();
      }

      foreach (Wire wire in patch.Wires)
      {
        bool sourceNameFound = false;
        // Counts use the module's name rather than the instance, so all instances of one module
        // type share their counts.
        string sourceName = patch.GetModuleInstance(wire.SourceModule).Module.Name;
        string destName = patch.GetModuleInstance(wire.DestModule).Module.Name;

        // Sources are matched by scanning every key rather than by lookup. Each wire adds 1 to its
        // existing destination, or adds that destination with count 1. Counts accumulate, so
        // updating twice with the same patch counts its wires twice.
        foreach (KeyValuePair<WireSource, List<WireDestination>> item in m_wireStats)
        {
          if (item.Key.ModuleName == sourceName && item.Key.PlugName == wire.SourcePlug)
          {
            sourceNameFound = true;
            bool destFound = false;
            foreach (WireDestination destination in item.Value)
            {
              if (destination.ModuleName == destName && destination.PlugName == wire.DestPlug)
              {
                destination.Count++;
                destFound = true;
              }
            }
            if (!destFound)
            {
              item.Value.Add(new WireDestination(destName, wire.DestPlug));
            }
          }
        }
        if (!sourceNameFound)
        {
          WireSource source = new WireSource(sourceName, wire.SourcePlug);
          List<WireDestination> destinations = new List<WireDestination>();
          destinations.Add(new WireDestination(destName, wire.DestPlug));
          m_wireStats.Add(source, destinations);
        }
      }
    }

    /// <summary>
    /// Read data from disk
    /// </summary>
    public bool Read()
    {
      // The map is reset before loading, so a missing or unreadable file leaves empty stats and
      // returns false.
      m_wireStats = new Dictionary<WireSource, List<WireDestination>>();

      XmlDocument doc = new XmlDocument();
      try
      {
        doc.Load(MODULAR_WIRING_FILE);
      }
      catch (Exception)
      {
        return false;
      }

      // Only the load is guarded. The parsing below expects a Data element holding SrcModule
      // elements with Name and Plug attributes, each holding DestModule elements with Name, Plug
      // and Count.
      XmlNode rootNode = doc.SelectSingleNode("//Data");
      IEnumerable<XmlNode> srcNodes = rootNode.SelectNodes("SrcModule").Cast<XmlNode>();

      foreach (XmlNode srcNode in srcNodes)
      {
        WireSource key = new WireSource(srcNode.Attributes["Name"].Value, srcNode.Attributes["Plug"].Value);
        List<WireDestination> value = new List<WireDestination>();
        IEnumerable<XmlNode> destNodes = srcNode.SelectNodes("DestModule").Cast<XmlNode>();
        foreach (XmlNode destNode in destNodes)
        {
          WireDestination destination = new WireDestination(destNode.Attributes["Name"].Value,
            destNode.Attributes["Plug"].Value,Convert.ToUInt32(destNode.Attributes["Count"].Value));
          value.Add(destination);
        }
        // Two SrcModule entries with the same name and plug make Add throw.
        m_wireStats.Add(key, value);
      }

      return true;
    }

    /// <summary>
    /// Write data to disk
    /// </summary>
    public bool Write()
    {
      XmlTextWriter xmlOut;
      if (!XmlUtils.CreateDataXmlWriter(MODULAR_WIRING_FILE,"WireStats",out xmlOut))
      {
        return false;
      }

      // Each source becomes one SrcModule element with its destinations nested as DestModule
      // elements, the nesting that Read parses.
      foreach (KeyValuePair<WireSource, List<WireDestination>> item in m_wireStats)
      {
        xmlOut.WriteStartElement("SrcModule");
        xmlOut.WriteAttributeString("Name", item.Key.ModuleName);
        xmlOut.WriteAttributeString("Plug", item.Key.PlugName);

        foreach (WireDestination destination in item.Value)
        {
          xmlOut.WriteStartElement("DestModule");
          xmlOut.WriteAttributeString("Name", destination.ModuleName);
          xmlOut.WriteAttributeString("Plug", destination.PlugName);
          xmlOut.WriteAttributeString("Count", destination.Count.ToString());
          xmlOut.WriteEndElement();
        }
        xmlOut.WriteEndElement();
      }
      XmlUtils.WriteEndDataFile(ref xmlOut);
      return true;
    }


    public bool GetMostLikelyWire(ModuleInstance srcInstance, List<ModuleInstance> destInstanceCandidates,out Wire wire)
    {
      wire = null;

      // Needs the current global patch to be modular so it can check which inputs are already
      // wired.
      ModularPatch patch = Globals.Patch as ModularPatch;
      if (patch == null)
      {
        return false;
      }

      // Only the source module's first output plug is considered.
      ModulePlug srcModulePlug = srcInstance.Module.Outputs.First().Value;
      WireSource sourceDesc = new WireSource(srcInstance.Module.Name, srcModulePlug.Name);
      // Candidates are tried in list order, and the first one with any usable recorded destination
      // wins, even if a later candidate has a higher count.
      foreach (ModuleInstance candidate in destInstanceCandidates)
      {
        // Without stats for this source plug nothing can be proposed, for this candidate or any
        // other.
        if (m_wireStats == null || !m_wireStats.ContainsKey(sourceDesc) || m_wireStats[sourceDesc] == null)
        {
          continue;
        }

        string mostUsedPlugName = "";
        uint wireUseCount = 0;

        // Find out what plug output is the most connected one
        foreach (WireDestination item in m_wireStats[sourceDesc])
        {
          // Found the destination input, and make sure it's not already assigned, and it has a 
          // higher usage count.
          if (item.ModuleName == candidate.Module.Name &&
              candidate.Module.Inputs.ContainsKey(item.PlugName) &&
              candidate.Module.Inputs[item.PlugName].Type == srcModulePlug.Type &&
              !patch.IsInputPlugWired(candidate,item.PlugName)
              && item.Count>wireUseCount)
          {
            // A destination qualifies when it names this candidate's module and its plug exists,
            // has the source plug's type and is still free. The strict greater-than keeps the
            // first of equal counts. For example, recorded inputs a with 3 and b with 5, where b
            // is already wired, gives a.
            wireUseCount = item.Count;
            mostUsedPlugName = item.PlugName;
          }
        }

        if (mostUsedPlugName != "")
        {
          // The wire joins the two instances by ID, from the source's first output to the chosen
          // input.
          wire = new Wire(srcInstance.ID, srcModulePlug.Name, candidate.ID, mostUsedPlugName);
          return true;
        }

      }
      return false;
    }
  }
}
