/*
 * Holds a first-order Markov chain as one row of transition weights per state. Initialize turns
 * the rows into cumulative rows, and NextState samples them by binary search using the chain's own
 * seeded Random. Rows are filled by a constructor, the setters, Randomize or Read, and Initialize
 * must then run before NextState. Write and Read use a text format: a first line with the size,
 * then one comma-separated line per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace GameSynth.DSP
{
    class Markov
    {
        #region Properties

        /// <summary>
        /// Raw access to a row entry; it holds a weight before Initialize and a cumulative value
        /// after it.
        /// </summary>
        public float this[int from, int to]
        {
            set{m_cdfs[from][to] = value;}
            get{return m_cdfs[from][to];}
        }

        public float[] this[int state]
        {
            get { return m_cdfs[state]; }
        }

        #endregion

        #region Constructors

        public Markov(float[][] data, int seed)
        {
            m_cdfs = new float[data.Length][];
            for (int i = 0; i < data.Length; i++)
            {
                m_cdfs[i] = (float[])data[i].Clone();
            }
            // Rows are cloned, so later changes to the caller's arrays do not affect the chain.
            Random = new Random(seed);
        }

        public Markov(int size, int seed)
        {
            // A size of n gives n-1 rows of n-1 entries; Write stores Length+1, so Read's Resize
            // gets back the same shape.
            m_cdfs = new float[size-1][];
            for (int i = 0; i+1 < size; i++)
                m_cdfs[i] = new float[size - 1];
            Random = new Random(seed);
        }

        #endregion

        #region Methods

        public void Randomize()
        {
            for (int i = 0; i < m_cdfs.Length; i++)
            {
                for(int j =0; j < m_cdfs[i].Length; j++)
                    m_cdfs[i][j] = (float)Random.NextDouble();
            }
        }

        public void Resize(int size)
        {
            m_cdfs = new float[size - 1][];
            for (int i = 0; i + 1 < size; i++)
                m_cdfs[i] = new float[size - 1];
        }

        public void SetProbabiliteis(int from, float[] values)
        {        
            Array.Copy(values, m_cdfs[from], values.Length);
        }

        public void SetProbability(int from, int to, float val)
        {
            m_cdfs[from][to] = val;
        }

        public void Initialize()
        {
            // process pdfs and converts it into cdfs
            for (int i = 0; i < m_cdfs.Length; i++)
            {
                MathUtils.CDF(m_cdfs[i]);
            }
            // The starting state is drawn uniformly among the rows.
            CurrentState = Random.Next(m_cdfs.Length);
        }

        public int NextState()
        {
            float r = (float)Random.NextDouble();
            float[] pdf = m_cdfs[CurrentState];
            int index = 0;

            // range search
            int min = -1;
            // The search assumes an ascending cumulative row; max ends at the first index whose
            // value reaches r, and a row with one entry always gives 0.
            int max = pdf.Length;
            do
            {
                index = (min + max) / 2;
                if (pdf[index] < r)
                    min = index;
                else
                    max = index;
            }while (max > min + 1);

            // Example: with row {0.2, 0.5, 1.0} and r 0.6 the search narrows to max 2, the first
            // entry not below r. The Min keeps the result in range when r exceeds the last entry.
            return CurrentState = Math.Min(max, pdf.Length - 1);
        }

        public bool Write(string path)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.WriteLine(m_cdfs.Length+1);
                    for (int i = 0; i < m_cdfs.Length; i++)
                    {
                        for (int j = 0; j < m_cdfs[i].Length; j++)
                        {
                            // Numbers are written with the writer's current-culture formatting,
                            // which Convert.ToSingle in Read also uses.
                            sw.Write(m_cdfs[i][j]);
                            if (j + 1 < m_cdfs[i].Length)
                                sw.Write(",");
                        }
                        sw.WriteLine();
                    }
                }
            }
            catch{return false;}
            return true;
        }

        public bool Read(string path)
        {
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string line = sr.ReadLine();
                    // Resizing discards the old rows before parsing. If a later line fails, false
                    // is returned with the table only partly filled. A row with more than size-1
                    // values makes Array.Copy throw, which also returns false.
                    Resize(Convert.ToInt32(line));
                    for (int i = 0; i < m_cdfs.Length; i++)
                    {
                        line = sr.ReadLine();
                        string[] value = line.Split(new char[] { ',' });
                        List<float> values = new List<float>();
                        foreach (string val in value)
                        {
                            values.Add(Convert.ToSingle(val));
                        }
                        SetProbabiliteis(i, values.ToArray());
                    }
                }
            }
            catch { return false; }
            return true;
        }

        #endregion

        public Random Random;
        public int CurrentState;
        float[][] m_cdfs;
    }
}
