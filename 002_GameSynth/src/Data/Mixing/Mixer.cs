using System.Collections.Generic;
using System.Linq;

namespace GameSynth.Data.Mixing
{
    /// <summary>
    /// The Master bus is created here. Names compare case-sensitively, so "master" can be a
    /// separate bus.
    /// </summary>
    public class Mixer
    {
        List<Bus> m_busses = new List<Bus>();
        private const string MASTER_BUS_NAME = "Master";

        #region Cycle checking
        /// <summary>
        /// Set to true by the cycle check function when a cycle is found
        /// </summary>
        private bool m_bCycle;
        /// <summary>
        /// Traverses all possible send paths starting at the current bus in a DFS style. If any of these
        /// paths reaches the bus to avoid, a cycle is flagged.
        /// </summary>
        /// <param name="busToAvoid">The bus that must not be in the path</param>
        /// <param name="currentBus">The current bus this is evaluating</param>
        private void CheckForCycle(string busToAvoid, string currentBus)
        {
            // Once the flag is set, the remaining branches stop, and callers reset it for each
            // start. A destination that names no existing bus ends that branch. The recursion
            // ends only while the send graph has no loop.
            if (!m_bCycle)
            {
                Bus b = Busses.FirstOrDefault(x => x.Name == currentBus);
                if (b == null)
                    return;
                if (b.Name == busToAvoid)
                {
                    m_bCycle = true;
                    return;
                }
                foreach (Send s in b.Sends)
                    CheckForCycle(busToAvoid, s.SendDestination);
            }
        }
        #endregion
        public List<Bus> Busses { get { return m_busses; } set { m_busses = value; } }
        public Mixer()
        {
            Busses.Add(new Bus(MASTER_BUS_NAME));
        }

        /// <summary>
        /// Adds a bus to a Mixer
        /// </summary>
        /// <param name="name">The bus name. Must be unique.</param>
        /// <param name="errorText">Outputs the error string if any errors occurred.</param>
        /// <returns>Returns the Bus if the bus is added. Returns null otherwise.</returns>
        public Bus AddBus(string name, out string errorText)
        {
            errorText = "";
            if (name == MASTER_BUS_NAME)
            {
                errorText = "There can only be one Master bus.";
                return null;
            }

            if (Busses.Any(x => x.Name == name))
            {
                errorText = "There is already a bus with the name: " + name + ".";
                return null;
            }

            Bus b = new Bus(name);
            Busses.Add(b);
            return b;
        }

        /// <summary>
        /// Removes a bus from a Mixer
        /// </summary>
        /// <param name="name">The bus name.</param>
        /// <param name="errorText">Outputs the error string if any errors occurred.</param>
        /// <returns>True if the bus is removed; false otherwise</returns>
        public bool RemoveBus(string name, out string errorText)
        {
            errorText = "";

            if (name == MASTER_BUS_NAME)
            {
                errorText = "It is not possible to remove the Master bus.";
                return false;
            }

            Bus[] b = Busses.Where(x => x.Name == name).ToArray();
            if (b.Length == 0)
            {
                errorText = "There is no bus with the name: " + name + ".";
                return false;
            }
            // AddBus and RenameBus keep names unique, so the first match is the only one.
            Busses.Remove(b[0]);
            return true;
        }

        /// <summary>
        /// Renames a bus in a Mixer
        /// </summary>
        /// <param name="oldName">The current bus name.</param>
        /// <param name="newName">The new bus name. Must be unique.</param>
        /// <param name="errorText">Outputs the error string if any errors occurred.</param>
        /// <returns>True if the bus is renamed; false otherwise</returns>
        public bool RenameBus(string oldName, string newName, out string errorText)
        {
            errorText = "";
            // Returns before any lookup, so an unchanged name passes even for an unknown bus or
            // Master.
            if (oldName == newName)
                return true;

            if (oldName == MASTER_BUS_NAME)
            {
                errorText = "It is not possible to rename the Master bus.";
                return false;
            }

            Bus[] oldBus = Busses.Where(x => x.Name == oldName).ToArray();
            if (oldBus.Length == 0)
            {
                errorText = "There is no bus with the name: " + oldName + ".";
                return false;
            }

            // A new name of Master fails here while the Master bus is in the list.
            if (Busses.Where(x => x.Name == newName).ToArray().Length > 0)
            {
                errorText = "There is already a bus with the name: " + newName + ".";
                return false;
            }

            oldBus[0].Name = newName;
            return true;
        }

        /// <summary>
        /// Gets a bus by its name.
        /// </summary>
        /// <param name="name">The arbitrary name. Must not be be null or empty.</param>
        /// <returns>The bus or null if the bus could not be found</returns>
        public Bus GetBus(string name)
        {
            Bus[] b = Busses.Where(x => x.Name == name).ToArray();
            if (b.Length == 0)
            {
                return null;
            }
            return b[0];
        }

        /// <summary>
        /// Obtains all valid send destinations for a given bus. To prevent allow cyclic mixxer, invalid send destinations
        /// include any buss that are already send destinations, any buss that result in a cycle, and the bus itself.
        /// </summary>
        /// <param name="name">The bus name.</param>
        /// <param name="errorText">Outputs the error string if any errors occurred.</param>
        /// <returns>A list of valid send destination strings.</returns>
        public List<string> GetAvailableSendDestinations(string name, out string errorText)
        {
            errorText = "";

            if (name == MASTER_BUS_NAME)
            {
                errorText = "The master bus cannot have a send.";
                return null;
            }
            if (Busses.Where(x => x.Name == name).ToArray().Length == 0)
            {
                errorText = "There is no bus with the name: " + name + ".";
                return null;
            }

            // Starts from every name, Master included, so any bus can send to Master unless that
            // closes a loop.
            List<string> validSendDestinations = Busses.Select(x => x.Name).ToList();

            validSendDestinations.Remove(name); // You can't create a send to the same bus
            foreach (Send s in GetBus(name).Sends) // Existing send destinations are not allowed again
                validSendDestinations.Remove(s.SendDestination);

            // Find any bus that leads to a cycle. These are ineligible send destinations.
            List<string> cyclicBusses = new List<string>();
            // A candidate is rejected if following its sends reaches name, because a send from
            // name to it would close a loop. For example, if A sends to B, then for B the
            // candidate A reaches B, so A is excluded.
            foreach (string bus in validSendDestinations)
            {
                m_bCycle = false;
                CheckForCycle(name, bus);
                if (m_bCycle)
                    cyclicBusses.Add(bus);
            }
            // Removal runs after the loop, since changing a list while enumerating it throws.
            foreach (string bus in cyclicBusses)
                validSendDestinations.Remove(bus);

            return validSendDestinations;
        }
    }
}
