/*
 * Builds the patching panel's right-click menus and implements Copy and Cut for the current
 * selection. The edit menu combines fixed commands with an "Add module" submenu generated by
 * reflection over every type carrying ModuleAttribute, grouped by the attribute's category, plus
 * Align and Space evenly submenus built from enum values. The wire, module and signal-analyzer
 * menus are smaller strips built the same way. Building the module list reads
 * m_dicModuleShortcutKey and fills m_dicAddModuleToolStripMenuItem. Copy snapshots the selected
 * modules, the wires among them and the selected notes into the m_copied lists, with positions
 * made relative to one anchor item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Data.Patches.Modular;
using Module = GameSynth.Data.Patches.Modular.Module;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel : UserControl
    {
        /// <summary>
        /// Items appear in the order they are added, with separators between groups. Most items are
        /// also kept in fields so other members of the panel can reach them. AutoSize is turned
        /// off, and the strip is sized by GUIUtils.AdjustmentContextMenuStripSize only after every
        /// item has been added, so the sizing sees the final list.
        /// </summary>
        private void SetupEditContextMenu()
        {
            m_cmsEdit = new NewGameSynthContextMenuStrip();
            m_cmsEdit.AutoSize = false;

            m_cmsEdit.Items.Add(GetAddingModuleContextMenuItem());
            m_tsmiAddNote = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Add note");
            m_tsmiAddNote.ShortCutKeysString = "";
            m_tsmiAddNote.Click += new EventHandler(m_tsmiAddNote_Click);
            m_cmsEdit.Items.Add(m_tsmiAddNote);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiCut = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Cut");
            m_tsmiCut.ShortCutKeysString = "Ctrl+X";
            m_tsmiCut.Click += new EventHandler(m_tsmiCut_Click);
            m_cmsEdit.Items.Add(m_tsmiCut);
            
            m_tsmiCopy = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Copy");
            m_tsmiCopy.ShortCutKeysString = "Ctrl+C";
            m_tsmiCopy.Click += new EventHandler(m_tsmiCopy_Click);
            m_cmsEdit.Items.Add(m_tsmiCopy);

            m_tsmiPaste = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Paste");
            m_tsmiPaste.ShortCutKeysString = "Ctrl+V";
            m_tsmiPaste.Click += new EventHandler(m_tsmiPaste_Click);
            m_cmsEdit.Items.Add(m_tsmiPaste);

            m_tsmiDelete = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Delete");
            m_tsmiDelete.ShortCutKeysString = "Del";
            m_tsmiDelete.Click += new EventHandler(m_tsmiDelete_Click);
            m_cmsEdit.Items.Add(m_tsmiDelete);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());
            
            m_tsmiSelectAll = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Select all");
            m_tsmiSelectAll.ShortCutKeysString = "Ctrl+A";
            m_tsmiSelectAll.Click += new EventHandler(m_tsmiSelectAll_Click);
            m_cmsEdit.Items.Add(m_tsmiSelectAll);

            m_tsmiDeselectAll = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Deselect all");
            m_tsmiDeselectAll.ShortCutKeysString = "Ctrl+D";
            m_tsmiDeselectAll.Click += new EventHandler(m_tsmiDeselectAll_Click);
            m_cmsEdit.Items.Add(m_tsmiDeselectAll);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiAutoConnect = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Enable auto-connect");
            m_tsmiAutoConnect.ShortCutKeysString = "";
            m_tsmiAutoConnect.Click += new EventHandler(m_tsmiAutoConnect_Click);
            m_cmsEdit.Items.Add(m_tsmiAutoConnect);
            m_tsmiDisconnectAllWires = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect all wires");
            m_tsmiDisconnectAllWires.Click += new EventHandler(m_tsmiDisconnectAllWires_Click);
            m_cmsEdit.Items.Add(m_tsmiDisconnectAllWires);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_cmsEdit.Items.Add(GetAlignContextMenuItem());
            m_cmsEdit.Items.Add(GetSpaceEvenlyContextMenuItem());

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiMoveToCenter = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Move to center");
            m_tsmiMoveToCenter.ShortCutKeysString = "Home";
            m_tsmiMoveToCenter.Click += new EventHandler(m_tsmiMoveToCenter_Click);
            m_cmsEdit.Items.Add(m_tsmiMoveToCenter);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiCreateRandomPatch = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Create random patch");
            m_tsmiCreateRandomPatch.ShortCutKeysString = "Ctrl+P";
            m_tsmiCreateRandomPatch.Click += new EventHandler(m_tsmiCreateRandomPatch_Click);
            m_cmsEdit.Items.Add(m_tsmiCreateRandomPatch);

            m_tsmiAddRandomRanges = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Add random ranges");
            m_tsmiAddRandomRanges.Click += new EventHandler(m_tsmiAddRandomRanges_Click);
            m_cmsEdit.Items.Add(m_tsmiAddRandomRanges);

            m_tsmiClearRandomRanges = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Clear random ranges");
            m_tsmiClearRandomRanges.Click += new EventHandler(m_tsmiClearRandomRanges_Click);
            m_cmsEdit.Items.Add(m_tsmiClearRandomRanges);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiMatchGeneratorDurations = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Match durations");
            m_tsmiMatchGeneratorDurations.ShortcutKeyDisplayString = "Ctrl+T";
            m_tsmiMatchGeneratorDurations.Click += new EventHandler(m_tsmiMatchGeneratorDurations_Click);
            m_cmsEdit.Items.Add(m_tsmiMatchGeneratorDurations);

            m_cmsEdit.Items.Add(new GameSynthToolStripSeparator());

            m_tsmiOpenModularDocumentation = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Open Modular documentation");
            m_tsmiOpenModularDocumentation.Click += new EventHandler(m_tsmiOpenModularDocumentation_Click);
            m_cmsEdit.Items.Add(m_tsmiOpenModularDocumentation);
            
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsEdit, false);
            m_cmsEdit.Opening += new CancelEventHandler(m_cmsEdit_Opening);
            m_cmsEdit.Closed += new ToolStripDropDownClosedEventHandler(m_cmsEdit_Closed);
            m_cmsEdit.KeyDown += new KeyEventHandler(m_cmsEdit_KeyDown);
            m_cmsEdit.PreviewKeyDown += new PreviewKeyDownEventHandler(m_cmsEdit_PreviewKeyDown);
        }

        /// <summary>
        /// Builds a two-level submenu: one item per module category, each opening a drop-down of
        /// module items sorted by text. GetModuleContextMenuButtons returns the buttons and also
        /// fills dicModuleHotKeys, which starts empty here. If the assembly lookup yields null, the
        /// "Add module" item is returned with no drop-down.
        /// </summary>
        private NewGameSynthToolStripMenuItem GetAddingModuleContextMenuItem()
        {
            NewGameSynthToolStripMenuItem tsmiModulesCategory = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Add module");
            Dictionary<ModuleType, Dictionary<string, string>> dicModuleHotKeys = new Dictionary<ModuleType, Dictionary<string, string>>();
            Assembly assembly = Assembly.GetAssembly(typeof(ModuleAttribute));
            if (assembly != null)
            {
                List<NewGameSynthToolStripMenuItem> subCategoryItems = new List<NewGameSynthToolStripMenuItem>();
                foreach (KeyValuePair<ModuleType, List<NewGameSynthToolStripMenuItem>> KVP in GetModuleContextMenuButtons(assembly, dicModuleHotKeys))
                {
                    // Makes every button in the category as wide as the widest one. For example,
                    // widths 80, 120 and 95 all become 120.
                    KVP.Value.ForEach(btn => btn.Width = KVP.Value.Max(btnWM => btnWM.Width));
                    //Hotkey
                    if (dicModuleHotKeys.ContainsKey(KVP.Key))
                    {
                        foreach (NewGameSynthToolStripMenuItem button in KVP.Value)
                        {
                            // The hotkey table is keyed by the module's Name value, the same
                            // string each button was created from. The match therefore depends on
                            // the button's Text being that string.
                            if (dicModuleHotKeys[KVP.Key].ContainsKey(button.Text))
                            {
                                button.ShortCutKeysString = dicModuleHotKeys[KVP.Key][button.Text];
                            }
                        }
                        // Widths are equalised a second time after the shortcut strings are set,
                        // so the common width reflects any change from that step.
                        KVP.Value.ForEach(btn => btn.Width = KVP.Value.Max(btnWM => btnWM.Width));
                    }

                    GameSynthToolStripDropDown dropDown = new GameSynthToolStripDropDown();
                    // Sorting happens after the widths are fixed, so it only changes the order,
                    // not the sizes.
                    KVP.Value.Sort((b1, b2) => b1.Text.CompareTo(b2.Text));
                    dropDown.Items.AddRange(KVP.Value.ToArray());

                    var tsmi = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>(KVP.Key.ToFriendlyString());
                    tsmi.DropDown = dropDown;
                    // Widens the item by its own height. The same adjustment is made for every
                    // item here that gets a drop-down, and for the wire item that always draws its
                    // arrow.
                    tsmi.Width += tsmi.Height;
                    subCategoryItems.Add(tsmi);
                }

                subCategoryItems.ForEach(item => item.Width = subCategoryItems.Max(itemWM => itemWM.Width));

                GameSynthToolStripDropDown subCategoryDropDown = new GameSynthToolStripDropDown();
                subCategoryItems.Sort((i1, i2) => i1.Text.CompareTo(i2.Text));
                subCategoryDropDown.Items.AddRange(subCategoryItems.ToArray());

                tsmiModulesCategory.DropDown = subCategoryDropDown;
                // DropDown was assigned on the line above, so the test effectively checks only
                // that at least one category was found. With none, the item is not widened.
                if (tsmiModulesCategory.DropDown != null && tsmiModulesCategory.DropDown.Items.Count > 0)
                {
                    tsmiModulesCategory.Width += tsmiModulesCategory.Height;
                }
            }

            return tsmiModulesCategory;
        }

        /// <summary>
        /// Scans every type in the assembly and turns each type carrying ModuleAttribute into a
        /// menu item, filed under the category of its first such attribute. Each type is
        /// instantiated through its parameterless constructor, and its public Name property is read
        /// by reflection to get the label. Activator.CreateInstance throws for a type without such
        /// a constructor, and a missing Name property makes the chained call throw. The item's Tag
        /// holds the Type so gstsiModule_Click can tell which module was chosen.
        /// </summary>
        private Dictionary<ModuleType, List<NewGameSynthToolStripMenuItem>> GetModuleContextMenuButtons(Assembly assembly, Dictionary<ModuleType, Dictionary<string, string>> dicModuleHotKeys)
        {
            Dictionary<ModuleType, List<NewGameSynthToolStripMenuItem>> dicButtons = new Dictionary<ModuleType, List<NewGameSynthToolStripMenuItem>>();

            foreach (Type type in assembly.GetTypes())
            {
                if (type.GetCustomAttributes(typeof(ModuleAttribute), false).Length > 0)
                {
                    var firstAttribute = type.GetCustomAttributes(typeof(ModuleAttribute), false).First() as ModuleAttribute;
                    if (firstAttribute != null)
                    {
                        // Both dictionaries receive a key for a category at the same moment. Every
                        // category in the result therefore also has an entry in dicModuleHotKeys,
                        // which makes the ContainsKey test in the caller true for each category.
                        if (!dicButtons.ContainsKey(firstAttribute.Type))
                        {
                            dicButtons.Add(firstAttribute.Type, new List<NewGameSynthToolStripMenuItem>());
                            dicModuleHotKeys.Add(firstAttribute.Type, new Dictionary<string, string>());
                        }

                        object dynamicObject = Activator.CreateInstance(type);
                        string dynamicObjectName = dynamicObject.GetType().GetProperty("Name").GetValue(dynamicObject, null).ToString();
                        
                        NewGameSynthToolStripMenuItem tsmi = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>(dynamicObjectName);
                        tsmi.Tag = type;

                        //HotKey
                        if (m_dicModuleShortcutKey.ContainsKey(type))
                        {
                            // Stores the shortcut as a two-step chord, so a mapped key K is shown
                            // as "Ctrl+M, K". Dictionary.Add throws if two shortcut-bearing
                            // modules in one category share the same Name.
                            dicModuleHotKeys[firstAttribute.Type].Add(dynamicObjectName, "Ctrl+M, " + m_dicModuleShortcutKey[type]);
                        }

                        tsmi.Click += new System.EventHandler(gstsiModule_Click);
                        dicButtons[firstAttribute.Type].Add(tsmi);

                        // Module Shortcut ToolStripMenuItem
                        if (m_dicModuleShortcutKey.ContainsKey(type) && !m_dicAddModuleToolStripMenuItem.ContainsKey(m_dicModuleShortcutKey[type]))
                        {
                            m_dicAddModuleToolStripMenuItem.Add(m_dicModuleShortcutKey[type], tsmi);
                        }
                    }
                }
            }
            return dicButtons;
        }

        /// <summary>
        /// Creates one drop-down button per Alignment value, labelled with the value's enum name.
        /// Each button's Tag carries the value for tsddbAlign_Click. Enum.GetValues lists values in
        /// order of their underlying numbers, which sets the button order. The result is also kept
        /// in m_tsmiAlign.
        /// </summary>
        private NewGameSynthToolStripMenuItem GetAlignContextMenuItem()
        {
            NewGameSynthToolStripMenuItem tsmiAlign = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Align");
            List<GameSynthToolStripDropDownButton> alignButtonList = new List<GameSynthToolStripDropDownButton>();

            foreach (Alignment alignment in Enum.GetValues(typeof(Alignment)))
            {
                GameSynthToolStripDropDownButton alignButton = GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(Enum.GetName(typeof(Alignment), alignment));
                alignButton.Tag = alignment;
                alignButton.Click += new EventHandler(tsddbAlign_Click);
                alignButtonList.Add(alignButton);
            }

            // Gives every alignment button the width of the widest label, so the drop-down renders
            // as one even column.
            alignButtonList.ForEach(btn => btn.Width = alignButtonList.Max(btnWM => btnWM.Width));

            GameSynthToolStripDropDown dropDownAlign = new GameSynthToolStripDropDown();
            dropDownAlign.Items.AddRange(alignButtonList.ToArray());

            tsmiAlign.DropDown = dropDownAlign;
            if (tsmiAlign.DropDown != null && tsmiAlign.DropDown.Items.Count > 0)
            {
                tsmiAlign.Width += tsmiAlign.Height;
            }
            m_tsmiAlign = tsmiAlign;

            return tsmiAlign;
        }

        /// <summary>
        /// Mirrors GetAlignContextMenuItem for the Direction enum. Each button's Tag holds its
        /// Direction for tsddbSpaceEvenly_Click, and the item is stored in m_tsmiSpaceEvenly.
        /// </summary>
        private NewGameSynthToolStripMenuItem GetSpaceEvenlyContextMenuItem()
        {
            NewGameSynthToolStripMenuItem tsmiSpaceEvenly = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Space evenly");
            List<GameSynthToolStripDropDownButton> spaceEvenlyButtonList = new List<GameSynthToolStripDropDownButton>();

            foreach (Direction direction in Enum.GetValues(typeof(Direction)))
            {
                GameSynthToolStripDropDownButton spaceEvenlyButton = GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(Enum.GetName(typeof(Direction), direction));
                spaceEvenlyButton.Tag = direction;
                spaceEvenlyButton.Click += new EventHandler(tsddbSpaceEvenly_Click);
                spaceEvenlyButtonList.Add(spaceEvenlyButton);
            }

            spaceEvenlyButtonList.ForEach(btn => btn.Width = spaceEvenlyButtonList.Max(btnWM => btnWM.Width));

            GameSynthToolStripDropDown dropDownSpaceEvenly = new GameSynthToolStripDropDown();
            dropDownSpaceEvenly.Items.AddRange(spaceEvenlyButtonList.ToArray());

            tsmiSpaceEvenly.DropDown = dropDownSpaceEvenly;
            if (tsmiSpaceEvenly.DropDown != null && tsmiSpaceEvenly.DropDown.Items.Count > 0)
            {
                tsmiSpaceEvenly.Width += tsmiSpaceEvenly.Height;
            }
            m_tsmiSpaceEvenly = tsmiSpaceEvenly;

            return tsmiSpaceEvenly;
        }

        /// <summary>
        /// The wire menu has two items, both also kept in fields. "Disconnect wire" gets no click
        /// handler here, draws its arrow regardless of content, and is widened by its height to
        /// make room for the arrow. "Disconnect wires" is handled by gstsiDisconnectWires_Click.
        /// </summary>
        private void SetupWiresContextMenu()
        {
            m_cmsWires = new NewGameSynthContextMenuStrip();
            m_cmsWires.AutoSize = false;

            m_tsmiDisconnectSingleWire = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect wire");
            m_tsmiDisconnectSingleWire.AlwaysDrawArrow = true;
            m_tsmiDisconnectSingleWire.Width += m_tsmiDisconnectSingleWire.Height;
            m_cmsWires.Items.Add(m_tsmiDisconnectSingleWire);

            NewGameSynthToolStripMenuItem tsmi = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect wires");
            tsmi.Click += new EventHandler(gstsiDisconnectWires_Click);
            m_cmsWires.Items.Add(tsmi);
            m_tsmiDisconnectWiresFromPlug = tsmi;

            GUIUtils.AdjustmentContextMenuStripSize(m_cmsWires, false);
            m_cmsWires.Opening += new CancelEventHandler(m_cmsWires_Opening);
        }

        /// <summary>
        /// Cut, Copy and Delete here call the same handlers as the edit menu but are new item
        /// instances, because a WinForms ToolStripItem can belong to only one strip at a time.
        /// Adding the edit menu's items would move them out of it.
        /// </summary>
        private void SetupModuleContextMenu()
        {
            m_cmsModule = new NewGameSynthContextMenuStrip();
            m_cmsModule.AutoSize = false;

            NewGameSynthToolStripMenuItem tsmiCut = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Cut");
            tsmiCut.ShortCutKeysString = "Ctrl+X";
            tsmiCut.Click += new EventHandler(m_tsmiCut_Click);
            m_cmsModule.Items.Add(tsmiCut);

            NewGameSynthToolStripMenuItem tsmiCopy = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Copy");
            tsmiCopy.ShortCutKeysString = "Ctrl+C";
            tsmiCopy.Click += new EventHandler(m_tsmiCopy_Click);
            m_cmsModule.Items.Add(tsmiCopy);

            NewGameSynthToolStripMenuItem tsmiDelete = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Delete");
            tsmiDelete.ShortCutKeysString = "Del";
            tsmiDelete.Click += new EventHandler(m_tsmiDelete_Click);
            m_cmsModule.Items.Add(tsmiDelete);

            m_cmsModule.Items.Add(new GameSynthToolStripSeparator());

            // Starts with the text "Disable". Its Name, "ModuleEnabled", gives it a fixed
            // identifier independent of the visible text.
            NewGameSynthToolStripMenuItem tsmiEnableOrDisable = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disable");
            tsmiEnableOrDisable.Name = "ModuleEnabled";
            tsmiEnableOrDisable.Click += new EventHandler(gstsiEnableDisable_Click);
            m_cmsModule.Items.Add(tsmiEnableOrDisable);
            m_tsmiEnableOrDisable = tsmiEnableOrDisable;

            m_cmsModule.Items.Add(new GameSynthToolStripSeparator());

            NewGameSynthToolStripMenuItem tsmiDisconnectWiresFromSelectedModule = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect all wires");
            tsmiDisconnectWiresFromSelectedModule.Click += new EventHandler(gstsiDisconnectAllWiresFromModule_Click);
            m_cmsModule.Items.Add(tsmiDisconnectWiresFromSelectedModule);
            m_tsmiDisconnectWiresFromSelectedModule = tsmiDisconnectWiresFromSelectedModule;

            m_cmsModule.Items.Add(new GameSynthToolStripSeparator());

            NewGameSynthToolStripMenuItem tsmiReadModuleDocumentation = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Read about module");
            tsmiReadModuleDocumentation.Click += new EventHandler(gstsiReadModuleDocumentation_Click);
            m_cmsModule.Items.Add(tsmiReadModuleDocumentation);
            m_tsmiReadModuleDocumentation = tsmiReadModuleDocumentation;
            
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsModule, false);
            m_cmsModule.Opening += new CancelEventHandler(m_cmsModule_Opening);
            m_cmsModule.KeyDown += new KeyEventHandler(m_cmsModule_KeyDown);
        }

        /// <summary>
        /// Builds a three-item strip and hands it to m_signalAnalyzer through SetContextMenu. The
        /// strip is held only by that call, and no click handlers are attached to its items here.
        /// </summary>
        private void SetupAudioAnalyzerContextMenu()
        {
            NewGameSynthContextMenuStrip cmsAnalyzer = new NewGameSynthContextMenuStrip();
            cmsAnalyzer.AutoSize = false;

            NewGameSynthToolStripMenuItem tsmiDisconnectFirstWire = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect first wire");
            cmsAnalyzer.Items.Add(tsmiDisconnectFirstWire);

            NewGameSynthToolStripMenuItem tsmiDisconnectSecondWire = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect second wire");
            cmsAnalyzer.Items.Add(tsmiDisconnectSecondWire);

            NewGameSynthToolStripMenuItem tsmiDisconnectBothWires = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Disconnect both wires");
            cmsAnalyzer.Items.Add(tsmiDisconnectBothWires);

            GUIUtils.AdjustmentContextMenuStripSize(cmsAnalyzer, false);

            m_signalAnalyzer.SetContextMenu(cmsAnalyzer);
        }

        /// <summary>
        /// Copy must run before Delete, because Delete removes the selected items that Copy reads.
        /// </summary>
        public void Cut()
        {
            Copy();
            Delete();
            RaiseIsModifiedFlag(false);
        }

        /// <summary>
        /// Does nothing if the current patch is not a ModularPatch, and in that case the previous
        /// copy buffers stay intact. Otherwise the selected module or note nearest the origin
        /// becomes the anchor, and every copied position is stored relative to it, so the anchor
        /// itself is saved at (0,0).
        /// </summary>
        public void Copy()
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch == null) { return; }


            double closestMinDist = Double.MaxValue;
            // Starting at Double.MaxValue with no point means any selected item replaces the seed.
            // Because the comparison is strict, ties keep the earlier item, and modules are
            // checked before notes. For example, with selections at (100,50) (distance about
            // 111.8) and (30,40) (distance 50), the anchor is (30,40), and the first is stored as
            // (70,10).
            Tuple<double, PointF?> pair = new Tuple<double, PointF?>(closestMinDist, null);
            foreach (ModuleInstance mi in from mi in patch.ModuleInstances.Values where mi.Selected == true select mi)
            {
                double modMinDist = Math.Sqrt(Math.Pow(mi.Position.X, 2) + Math.Pow(mi.Position.Y, 2));
                if (modMinDist < pair.Item1)
                {
                    pair = new Tuple<double, PointF?>(modMinDist, mi.Position);
                }
            }
            foreach (Note note in from n in patch.Notes where n.Selected == true select n)
            {
                double noteMinDist = Math.Sqrt(Math.Pow(note.Position.X, 2) + Math.Pow(note.Position.Y, 2));
                if (noteMinDist < pair.Item1)
                {
                    pair = new Tuple<double, PointF?>(noteMinDist, note.Position);
                }
            }

            // The buffers are replaced before the selection is checked, so copying with nothing
            // selected leaves them empty rather than keeping the previous copy.
            m_copiedSourceModules = new List<ModuleInstance>();
            m_copiedSourceWires = new List<Wire>();
            m_copiedSourceNotes = new List<Note>();
            // No value means no module or note was selected.
            if (pair.Item2.HasValue)
            {
                // Maps each original module ID to the ID of its copy, so copied wires can be
                // pointed at the new modules.
                Dictionary<Guid, Guid> dicModuleIDs = new Dictionary<Guid, Guid>();
                foreach (ModuleInstance mi in from mi in patch.ModuleInstances.Values where mi.Selected == true select mi)
                {
                    // A fresh module of the same runtime type is made through its parameterless
                    // constructor, and parameter values are transferred afterwards by
                    // CopyParameters. If the created object is not a Module, that instance is
                    // skipped and no ID mapping is added for it.
                    Module module = Activator.CreateInstance(mi.Module.GetType()) as Module;
                    if (module != null)
                    {
                        ModuleInstance newModuleInstance = new ModuleInstance(module);
                        newModuleInstance.Position = new PointF(mi.Position.X - pair.Item2.Value.X, mi.Position.Y - pair.Item2.Value.Y);
                        m_copiedSourceModules.Add(newModuleInstance);
                        dicModuleIDs.Add(mi.ID, newModuleInstance.ID);

                        CopyParameters(mi, newModuleInstance);
                    }
                }

                foreach (Wire wire in patch.Wires)
                {
                    // Only wires whose two ends are both among the copied modules are kept, so
                    // wires to unselected modules are dropped. The plug names stay the same, and
                    // the module IDs are swapped for the copies' IDs.
                    if (dicModuleIDs.ContainsKey(wire.SourceModule) && dicModuleIDs.ContainsKey(wire.DestModule))
                    {
                        m_copiedSourceWires.Add(new Wire(dicModuleIDs[wire.SourceModule], wire.SourcePlug, dicModuleIDs[wire.DestModule], wire.DestPlug));
                    }
                }

                foreach (Note note in patch.Notes)
                {
                    if (note.Selected)
                    {
                        // Only text, colour and font size are carried over. The position passed to
                        // the constructor is replaced on the next line with the anchor-relative
                        // one.
                        Note newNote = new Note(note.Text, PointF.Empty, note.Color, note.FontSize);
                        newNote.Position = new PointF(note.Position.X - pair.Item2.Value.X, note.Position.Y - pair.Item2.Value.Y);
                        m_copiedSourceNotes.Add(newNote);
                    }
                }
            }
        }
    }
}
