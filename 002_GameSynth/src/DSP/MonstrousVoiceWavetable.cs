/*
 * Builds single-cycle wavetables for the creature voices. Each getter passes a fixed list of
 * weights to WaveUtils.MakeTable, with Size as the table length. Nothing is cached, so every call
 * runs MakeTable again. The lists differ in length, from four weights for the bird to twenty-six
 * for the glottal table, and each is passed as written.
 */
namespace GameSynth.DSP
{
    class MonstrousVoiceWavetable
    {
        /// <summary>
        /// Read on every getter call, so changing it affects only the tables built afterward.
        /// </summary>
        public int Size = 4096;

        public MonstrousVoiceWavetable()
        {
        }

        /// <summary>
        /// Its list is the longest here, at twenty-six weights.
        /// </summary>
        public float[] GetGlottalTable()
        {
            return WaveUtils.MakeTable(new float[] {
            0.1218190005f,1,0.9461060166f,0.4237089753f,0.6244369745f,1,0.9461060166f,0.8012340069f,0.7580519915f,0.2240659893f,0.2005649954f,0.2061989903f,0.2368300110f,0.2303590030f,0.1252399981f,0.1360929906f,0.1950860023f,0.1950860023f,0.0849812999f,0,0.0425179005f,0,0.0804013014f,0,0,0.2000000030f
            }, Size);
        }

        /// <summary>
        /// Built the same way as the other getters, from its own weight list.
        /// </summary>
        public float[] GetTigerFish()
        {
            return WaveUtils.MakeTable(new float[] {
            1,0.107470000f,0.011239999f,0.022009999f,0.024510001f,0,0,0,0.064810003f,0.031140001f,0.082750003f,0.012300000f,0.007189999f,0,0,0.004860000f,0.003133000f
            }, Size);
        }

        public float[] GetTroll()
        {
            return WaveUtils.MakeTable(new float[] {
            1.00000000f,0.413170000f,0.228067994f,0.204022005f,0.140730006f,0.047934200f,0.059890000f,0.023668999f,0.080620998f,0.038358999f,0.024564999f
            }, Size);
        }

        public float[] GetBird()
        {
            return WaveUtils.MakeTable(new float[] {
            1.000000000f,0.008669999f,0.006605999f,0.002322999f
            }, Size);
        }

        public float[] GetWolf()
        {
            return WaveUtils.MakeTable(new float[] {
            1.000000000f,0.096369997f,0.031666999f,0.007072430f,0.027633100f,0.016020900f,0.003918280f,0.001579500f,0.001073560f,0.000746442f,0.009501780f,0.003052020f,0.002377270f,0.001347320f,0.008481710f,0.016388899f,0,0.001615790f,0.002983480f,0.004194580f,0.004807000f,0.003052020f,0,0.003342290f
            }, Size);
        }

        public float[] GetBear()
        {
            return WaveUtils.MakeTable(new float[] {
            0.1603389978f,1.0000000000f,0.6621479988f,0.8479729891f,0.2421500087f,0.2461770028f,0.3205060065f,0.1337400079f,0.0714680031f,0.0763411000f,0.0626349970f,0.1630049944f,0.1501040012f,0.0457870997f,0.0284819994f
            }, Size);
        }

        public float[] GetBat()
        {
            return WaveUtils.MakeTable(new float[] {
            0,0.7360979915f,0.8863000273f,1.0000000000f,0.2201619893f,0.1114400029f,0.6305000186f,0.1427000016f,0.2909000218f
            }, Size);
        }


        public float[] GetTiger()
        {
            return WaveUtils.MakeTable(new float[] {
            1.0000000000f,0.1965839984f,0.2366999984f,0.0535800010f,0.0481899977f,0.0284996000f,0.0479342014f,0.0318585001f,0.0264594010f
            }, Size);
        }

        /// <summary>
        /// Built the same way as the other getters, from its own weight list.
        /// </summary>
        public float[] GetLion()
        {
            return WaveUtils.MakeTable(new float[] {
			0.4242500067f,0.8668199778f,1.0000000000f,0.3112600148f,0.2408350110f,0.2835880041f,0.1884820014f
            }, Size);
        }
    }
}
