using System;
using System.Collections.Generic;

namespace DSP_Motion
{
    /// <summary>
    /// One motion (Move, Rotate, Scale, Appear, Merge, Transform) with its names in both languages
    /// and one sound per material, in the order of MOColors.Sounds.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// The motions in the order Program.CreateCategories adds them, so a name's value is the
        /// index of its category in Globals.Categories.
        /// </summary>
        public enum Names
        {
            Move,
            Rotate,
            Scale,
            Appear,
            Merge,
            Transform
        }

        // Japanese material names, in the order of MOColors.Sounds
        private static readonly string[] MaterialNamesJP = { "空気", "炎", "金属", "紙", "ゴム", "水", "木", "機械", "有機物", "電気", "シンセ", "粒子", "動物", "鉱物", "植物", "楽器" };

        public readonly string Name = "";
        public readonly string NameJP = "";
        private List<Sound> m_sounds = new List<Sound>();
        private int m_selectedSound = 0;

        public List<Sound> Sounds
        {
            get { return m_sounds; }
        }

        /// <summary>
        /// The sound last selected with this motion, used when the motion selection setting is
        /// UseLastSelectedsound.
        /// </summary>
        public int SelectedSound
        {
            get { return m_selectedSound; }
            set { m_selectedSound = value; }
        }

        public Category(string name, string nameJP)
        {
            Name = name;
            NameJP = nameJP;

            int index = 0;
            foreach (string material in MOColors.Sounds.Keys)
            {
                m_sounds.Add(new Sound(name, material, MaterialNamesJP[index++]));
            }
        }
    }
}
