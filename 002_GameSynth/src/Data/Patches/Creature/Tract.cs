/*
 * Simulates a vocal tract as a 44-segment digital waveguide with a 28-segment nasal branch joined
 * at segment 17. Right- and left-travelling wave values in R and L are scattered at each boundary
 * by reflection coefficients derived from squared diameters. Init must run first, because it reads
 * the sample rate and fills every array. tract_process then runs once per sample, blending the
 * previous and current block's coefficients by lambda. tract_finish_block runs after each block:
 * it recomputes target diameters from the constriction, moves the diameters toward them, fires
 * release transients and rotates new coefficients into the previous slots.
 */
using System;
using System.Linq;

namespace GameSynth.Data.Patches.Creature
{
    public class Tract
    {
        /// <summary>
        /// Segment count; the constants below scale from it, giving NOSE_LENGTH 28, NOSE_START 17
        /// and TIP_START 32 at 44.
        /// </summary>
        private static uint N = 44;
        private static uint NOSE_LENGTH = (28 * N) / 44;
        private static uint MAX_TRANSIENTS = N;

        /// <summary>
        /// The glottis end reflects 0.75 of the left-travelling wave, the lips reflect with
        /// inverted sign at 0.85, and FADE 1.0 leaves the nose undamped.
        /// </summary>
        private float GLOTTAL_REFLECTION = 0.75f;
        private float LIP_REFLECTION = -0.85f;
        private float FADE = 1.0f;
        private float MOVEMENT_SPEED = 15.0f;
        private float VELUM_TARGET = 0.01f;

        private int NOSE_START = (int)(N - NOSE_LENGTH) + 1;
        private int TIP_START = (int)(32.0f * N / 44.0f);

        /// <summary>
        /// R holds the wave travelling toward the lips and L the wave travelling back toward the
        /// glottis, one value per segment.
        /// </summary>
        private float[] R = new float[N];
        private float[] L = new float[N];
        private float[] reflection = new float[N + 1];
        private float[] new_reflection = new float[N + 1];
        private float[] junction_output_R = new float[N + 1];
        private float[] junction_output_L = new float[N + 1];
        /// <summary>
        /// diameter is the live shape and rest_diameter the neutral shape set by Init; slow_target
        /// applies the constriction to the rest shape, fast_target trails slow_target by smoothing,
        /// and diameter trails fast_target.
        /// </summary>
        private float[] diameter = new float[N];
        private float[] rest_diameter = new float[N];
        private float[] slow_target_diameter = new float[N];
        private float[] fast_target_diameter = new float[N];
        private float[] new_diameter = new float[N];
        /// <summary>
        /// Squared diameters, used as areas when computing coefficients.
        /// </summary>
        private float[] A = new float[N];

        class transient
        {
            public int position;
            public float time_alive;
            public float life_time;
            public float strength;
            public float exponent;
        };

        /// <summary>
        /// Slots 0 to num_transients-1 are live; the slots after them may hold stale objects.
        /// </summary>
        private transient[] transients = new transient[MAX_TRANSIENTS];

        private float[] nose_R = new float[NOSE_LENGTH];
        private float[] nose_L = new float[NOSE_LENGTH];
        private float[] nose_junction_output_R = new float[NOSE_LENGTH + 1];
        private float[] nose_junction_output_L = new float[NOSE_LENGTH + 1];
        private float[] nose_reflection = new float[NOSE_LENGTH + 1];
        private float[] nose_diameter = new float[NOSE_LENGTH];
        private float[] nose_A = new float[NOSE_LENGTH];

        /// <summary>
        /// Seconds per sample; zero until Init runs.
        /// </summary>
        private float inv_sample_rate;

        private float reflection_left;
        private float reflection_right;
        private float reflection_nose;
        private float new_reflection_left;
        private float new_reflection_right;
        private float new_reflection_nose;

        /// <summary>
        /// Highest segment whose diameter was at or below zero at the last reshape, or -1 when the
        /// tract was open.
        /// </summary>
        private int last_obstruction;

        private uint num_transients;

        private float target_constriction_amount;
        private float constriction_amount;

        /// <summary>
        /// Uses the same 0 to 1 scale as i/(N-1) along the tract.
        /// </summary>
        private float target_constriction_position;
        private float constriction_position;

        /// <summary>
        /// 1 makes fast targets step gradually; 0 makes them jump straight to the slow targets.
        /// </summary>
        private float smoothing;

        /// <summary>
        /// Steps current toward target by amount_up when below and by amount_down otherwise, never
        /// passing target: current 0.5, target 1, amount_up 0.2 gives 0.7, while amount_up 0.8
        /// gives 1.
        /// </summary>
        private float move_towards_bi(float current, float target,float amount_up, float amount_down)
        {
            if (current < target)
                return Math.Min(current + amount_up, target);
            else
                return Math.Max(current - amount_down, target);
        }

        /// <summary>
        /// Rotates the current coefficients into the previous set, then derives new ones from
        /// areas, so tract_process can interpolate between the two over the next block. With
        /// diameter 1.1 left of a boundary and 1.5 right of it, (1.21 - 2.25) / 3.46 ≈ -0.30; a
        /// negative value means the tube widens.
        /// </summary>
        private void calculate_reflections()
        {
            for (int i = 0; i < N; ++i)
                A[i] = diameter[i] * diameter[i];

            for (int i = 1; i < N; ++i)
            {
                reflection[i] = new_reflection[i];
                if (A[i] == 0)
                    new_reflection[i] = 0.999f;  //to prevent some bad behaviour if 0
                else
                    new_reflection[i] = (A[i - 1] - A[i]) / (A[i - 1] + A[i]);
            }

            reflection_left = new_reflection_left;
            reflection_right = new_reflection_right;
            reflection_nose = new_reflection_nose;

            // At the three-way junction each branch gets (2 × own area - total) / total, so three
            // equal areas give -1/3 each.
            float A_sum = A[NOSE_START] + A[NOSE_START + 1] + nose_A[0];

            new_reflection_left = (2.0f * A[NOSE_START] - A_sum) / A_sum;
            new_reflection_right = (2.0f * A[NOSE_START + 1] - A_sum) / A_sum;
            new_reflection_nose = (2.0f * nose_A[0] - A_sum) / A_sum;
        }

        /// <summary>
        /// Runs only from Init; afterwards reshape_tract changes nose_A[0] alone, which feeds only
        /// the three-way junction.
        /// </summary>
        private void calculate_nose_reflections()
        {
            for (int i = 0; i < NOSE_LENGTH; ++i)
                nose_A[i] = nose_diameter[i] * nose_diameter[i];

            for (int i = 1; i < NOSE_LENGTH; ++i)
                nose_reflection[i] = (nose_A[i - 1] - nose_A[i]) / (nose_A[i - 1] + nose_A[i]);
        }

        public void Init()
        {
            // The global sample rate is read once; a later change needs another Init.
            inv_sample_rate = 1.0f / (float)(Globals.Settings.SampleRate);
            last_obstruction = -1;
            num_transients = 0;

            for (int i = 0; i < N; ++i)
            {
                R[i] = 0.0f;
                L[i] = 0.0f;
                A[i] = 0.0f;
                float diameter;
                // At N 44 the thresholds are 3.5 and 11.5, so segments 0-3 get 0.6, 4-11 get 1.1
                // and 12-43 get 1.5.
                if (i < 7.0f * ((float)N / 44.0f - 0.5f))
                    diameter = 0.6f;
                else if (i < (12.0f * N) / 44.0f - 0.5f)
                    diameter = 1.1f;
                else
                    diameter = 1.5f;
                this.diameter[i] = diameter;
                rest_diameter[i] = diameter;
                fast_target_diameter[i] = diameter;
                slow_target_diameter[i] = diameter;
                new_diameter[i] = diameter;
            }

            for (int i = 0; i < N + 1; ++i)
            {
                reflection[i] = 0; new_reflection[i] = 0;
                junction_output_R[i] = 0; junction_output_L[i] = 0;
            }

            for (int i = 0; i < NOSE_LENGTH; ++i)
            {
                float diameter;
                // d runs from 0 to just under 2 along the nose and the shape rises from 0.4, then
                // falls: segment 13 gives 1.886, segment 14 would give 2.0 and is clamped to 1.9,
                // and segment 27 gives about 0.61.
                float d = 2.0f * ((float)i / (float)NOSE_LENGTH);
                if (d < 1.0f)
                    diameter = 0.4f + 1.6f * d;
                else
                    diameter = 0.5f + 1.5f * (2.0f - d);
                diameter = Math.Min(diameter, 1.9f);
                nose_diameter[i] = diameter;
                nose_R[i] = 0.0f;
                nose_L[i] = 0.0f;
                nose_A[i] = 0.0f;
            }

            for (int i = 0; i < NOSE_LENGTH + 1; ++i)
            {
                nose_junction_output_R[i] = 0;
                nose_junction_output_L[i] = 0;
                nose_reflection[i] = 0;
            }

            new_reflection_left = new_reflection_right = new_reflection_nose = 0.0f;
            // Runs before nose_A is filled, so the first junction coefficients treat the nose area
            // as zero: with A[17] and A[18] both 2.25, left and right get 0 and the nose branch
            // -1.
            calculate_reflections();
            calculate_nose_reflections();
            // The velum starts nearly closed; nose_A[0] keeps 0.16 from the line above until
            // reshape_tract recomputes it.
            nose_diameter[0] = VELUM_TARGET;
            smoothing = 1.0f;

            target_constriction_amount = 0.0f;
            target_constriction_position = 0.5f;
            // Current and target constriction start equal, with no narrowing at the midpoint.
            constriction_amount = target_constriction_amount;
            constriction_position = target_constriction_position;
        }
        public void SetSmoothing(float amount) { smoothing = amount; }
        /// <summary>
        /// Sets the constriction that the next tract_finish_block applies; position uses the 0 to 1
        /// scale, and amount 0 leaves the rest shape.
        /// </summary>
        public void SetConstriction(float position, float amount)
        {
            constriction_amount = amount;
            constriction_position = position;
        }

        /// <summary>
        /// Steps v toward target by lambda, then blends that step with target by smoothing: v 0,
        /// target 1, lambda 0.01 and smoothing 0.5 give 0.01 × 0.5 + 0.5 = 0.505.
        /// </summary>
        private float smooth_change(float v, float target, float smoothing, float lambda)
        {
            float amount = lambda * 1.0f;
            return move_towards_bi(v, target, amount, amount) * smoothing + target * (1.0f - smoothing);
        }
        private void update_fast_target_diameter(uint block_length)
        {
            // The step is the block length in seconds, e.g. 64 samples at 48000 Hz move each fast
            // target by about 0.0013 per block.
            float delta_time = block_length * inv_sample_rate;
            for (uint i = 0; i < N; ++i)
                fast_target_diameter[i] = smooth_change(fast_target_diameter[i], slow_target_diameter[i],
                    smoothing, delta_time);

        }
        private void update_constriction(uint block_length)
        {
            uint i;
            float[] shape = new float[N];
            float sum = 0.0f;
            update_fast_target_diameter(block_length);
            // Each segment is weighted by 1/(0.01 + distance) from the constriction position,
            // peaking at 100 on it; the next loop normalises the weights to sum to 1.
            for (i = 0; i < N; ++i)
            {
                float pos = (float)i / (float)(N - 1);
                float dist = (pos - constriction_position) * (pos - constriction_position);
                float strength = 1.0f / (0.01f + (float)Math.Sqrt(dist));
                shape[i] = strength;
                sum += strength;
            }

            for (i = 0; i < N; ++i)
            {
                float factor = shape[i] / sum;
                // Three squarings raise (1 - factor × amount) to the eighth power: factor 0.1 with
                // amount 1 leaves 0.9^8 ≈ 0.43 of the rest diameter.
                float constriced_diameter = 1.0f - factor * constriction_amount;
                constriced_diameter *= constriced_diameter;
                constriced_diameter *= constriced_diameter;
                constriced_diameter *= constriced_diameter;
                slow_target_diameter[i] = rest_diameter[i] * constriced_diameter;
            }
        }

        /// <summary>
        /// Starts a release click at a segment with strength 0.3 and a 0.2 alive-time limit; when
        /// all 44 slots are used the request is dropped.
        /// </summary>
        private void add_transient(uint position)
        {
            if (num_transients >= MAX_TRANSIENTS)
                return;

            transients[num_transients] = new transient();
            transients[num_transients].position = (int)position;
            transients[num_transients].time_alive = 0.0f;
            transients[num_transients].life_time = 0.2f;
            transients[num_transients].strength = 0.3f;
            transients[num_transients].exponent = 200.0f;

            num_transients++;
        }

        private void process_transients()
        {
            for (uint i = 0; i < num_transients; ++i)
            {
                // Amplitude halves every 1/200 of alive time, so after 0.005 it is 0.15; half goes
                // into each direction at the segment.
                float amplitude = transients[i].strength * (float)Math.Pow(2d, -transients[i].exponent * transients[i].time_alive);
                R[transients[i].position] += amplitude / 2f;
                L[transients[i].position] += amplitude / 2f;
                // Alive time grows by half a sample period per call, so the 0.2 limit is reached
                // after 0.4 × sample rate calls, 19200 at 48000 Hz.
                transients[i].time_alive += inv_sample_rate*0.5f;
            }
            for (uint i = 0; i < num_transients; ++i)
            {
                if (transients[i].time_alive > transients[i].life_time)
                {
                    // An expired entry is replaced by the last live one, and i steps back so the
                    // moved entry is tested; at i 0 the unsigned decrement wraps and the loop
                    // increment brings it back to 0.
                    num_transients--;
                    transients[i] = transients[num_transients];
                    i--;
                }
            }
        }

        private void add_turbulence_noise(ref Noise n)
        {
        }

        private void reshape_tract(float delta_time)
        {
            // Largest step this block: widening moves by slow_return × amount and narrowing by 2 ×
            // amount, so segments close faster than they open.
            float amount = delta_time * MOVEMENT_SPEED;

            int new_last_obstruction = -1;
            for (int i = 0; i < N; ++i)
            {
                float diameter = this.diameter[i];
                float target_diameter = fast_target_diameter[i];

                // Obstruction is judged on the diameter before this block's move.
                if (diameter <= 0.0f)
                    new_last_obstruction = i;

                float slow_return;
                // slow_return is 0.6 before the nose junction, 1.0 from the tip on, and ramps
                // between them: segment 24 gets 0.6 + 0.4 × 7/15 ≈ 0.79.
                if (i < NOSE_START)
                    slow_return = 0.6f;
                else if (i >= TIP_START)
                    slow_return = 1.0f;
                else
                    slow_return = 0.6f + 0.4f * (i - NOSE_START) / (TIP_START - NOSE_START);

                this.diameter[i] = move_towards_bi(diameter, target_diameter, slow_return * amount, 2.0f * amount);
            }

            // A closure present last block and gone now fires a transient at its old segment, but
            // only while nose_A[0] is below 0.05, a nose diameter under about 0.22.
            if (last_obstruction > -1 && new_last_obstruction == -1 && nose_A[0] < 0.05f)
                add_transient((uint)last_obstruction);

            last_obstruction = new_last_obstruction;

            // The velum rises toward VELUM_TARGET by 0.25 × amount and falls by 0.1 × amount;
            // nose_A[0] is updated here because the nose coefficients are not recomputed.
            nose_diameter[0] = move_towards_bi(nose_diameter[0], VELUM_TARGET, amount * 0.25f, amount * 0.1f);
            nose_A[0] = nose_diameter[0] * nose_diameter[0];
        }


        /// <summary>
        /// lambda weights this sample between the previous and current block's coefficients.
        /// Transients are injected into R and L before scattering, and every junction output is
        /// computed from the last sample's R, L and nose_L before any of them are overwritten.
        /// </summary>
        public void tract_process(float glottal_output, ref Noise turbulence_noise, float lambda, out float lip_output,  out float nose_output)
        {
            process_transients();
            add_turbulence_noise(ref turbulence_noise);

            //at the glottis
            //glottal reflection - unchanged from Pink Trombone implementtation
            junction_output_R[0] = L[0] * GLOTTAL_REFLECTION + glottal_output;
            // The lip end sends the last right-travelling value back, inverted and scaled by 0.85.
            junction_output_L[N] = R[N - 1] * LIP_REFLECTION;

            float r;
            //mid points
            for (int i = 1; i < N; i++)
            {
                // For boundaries 1 to N-1, r moves from the previous coefficient at lambda 0 to
                // the new one at lambda 1; w is the scattered part, added to one direction and
                // removed from the other.
                r = reflection[i] * (1 - lambda) + new_reflection[i] * lambda;
                float w = r * (R[i - 1] + L[i]);
                junction_output_R[i] = R[i - 1] - w;
                junction_output_L[i] = L[i] + w;
            }

            // Overwrites the two outputs the loop wrote at NOSE_START with three-way junction
            // results; these blends weight the new coefficient by 1 - lambda and the previous one
            // by lambda.
            int i1 = NOSE_START;
            r = new_reflection_left * (1 - lambda) + reflection_left * lambda;
            junction_output_L[i1] = r * R[i1 - 1] + (1 + r) * (nose_L[0] + L[i1]);
            r = new_reflection_right * (1 - lambda) + reflection_right * lambda;
            junction_output_R[i1] = r * L[i1] + (1 + r) * (R[i1 - 1] + nose_L[0]);
            r = new_reflection_nose * (1 - lambda) + reflection_nose * lambda;
            nose_junction_output_R[0] = r * nose_L[0] + (1 + r) * (L[i1] + R[i1 - 1]);

            // Shifts each wave one segment with a 0.999 loss per step: R takes its own boundary's
            // output, L the output of the boundary to its right.
            for (int i = 0; i < N; ++i)
            {
                R[i] = junction_output_R[i] * 0.999f;
                L[i] = junction_output_L[i + 1] * 0.999f;
            }

            lip_output = R[N - 1];
            // The nose end reflects like the lips, and its interior uses fixed coefficients with
            // no interpolation.
            nose_junction_output_L[NOSE_LENGTH] = nose_R[NOSE_LENGTH - 1] * LIP_REFLECTION;

            for (int i = 1; i < NOSE_LENGTH; ++i)
            {
                float w = nose_reflection[i] * (nose_R[i - 1] + nose_L[i]);
                nose_junction_output_R[i] = nose_R[i - 1] - w;
                nose_junction_output_L[i] = nose_L[i] + w;
            }

            for (int i = 0; i < NOSE_LENGTH; ++i)
            {
                nose_R[i] = nose_junction_output_R[i] * FADE;
                nose_L[i] = nose_junction_output_L[i + 1] * FADE;
            }

            nose_output = nose_R[NOSE_LENGTH - 1];
        }

        /// <summary>
        /// Call after each block of tract_process calls; block_length in samples sets how far
        /// targets and diameters move, and calculate_reflections runs last so its coefficients
        /// apply to the next block.
        /// </summary>
        public void tract_finish_block(uint block_length)
        {
            update_constriction(block_length);
            reshape_tract(block_length * inv_sample_rate);
            calculate_reflections();
        }
    }
}
