/*
 * Base class for one weather layer (rain, hail, wind, leaves or thunder) on the weather sketch pad
 * and in the audio path. For drawing it holds a normalized center and radius, an opacity that
 * rises as the pointer nears the center, and animation sprite sheets shared by all instances; Draw
 * combines these into a colored disc, an optional scaled backdrop and a state icon. For audio,
 * subclasses build m_parameters, InitializeControlCurves records which numeric parameters can
 * change, and UpdateParameterValue refreshes those on each Tick from modulation slots,
 * meta-parameters or automation curves, in that order of precedence.
 */
namespace GameSynth.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    public class WeatherElement
    {
        /// <summary>
        /// One fill color per element type, read with (int)m_elementType in Draw, so its order must
        /// follow the values of WeatherPatch.Element.
        /// </summary>
        private Color[] ElementColors = new Color[] { Color.FromArgb(0x3e, 0x51, 90), Color.FromArgb(80, 0x58, 0x67), Color.FromArgb(0x41, 0x4e, 0x5d), Color.FromArgb(0x59, 90, 80), Color.FromArgb(0x4f, 0x5b, 0x51) };
        public const float DEFAULT_INNER_RADIUS = 0.04f;
        public const float DEFAULT_OUTER_RADIUS = 0.25f;
        /// <summary>
        /// One sprite sheet per loaded element, shared by all instances and filled by
        /// ReadAnimationFrames in the order of the Element enum names; GetAnimationFrame indexes it
        /// by element value.
        /// </summary>
        private static List<Bitmap> m_animationFrames = new List<Bitmap>();
        /// <summary>
        /// Each sprite sheet is a 5-column by 6-row grid, which gives these 30 frames.
        /// </summary>
        public const uint NUM_FRAMES = 30;
        /// <summary>
        /// Set by the subclass constructor; full parameter names are this prefix followed by a
        /// short name.
        /// </summary>
        protected string m_prefix = "";
        private uint m_currentFrame;
        private bool m_bIsActive;
        private bool m_bIsGlobal;
        private bool m_bIsPlaying;
        private bool m_bIsSelected;
        protected uint m_index;
        private float m_lastAttenuation;

        protected float m_amplitude = 1f;
        private float m_radius;
        /// <summary>
        /// This instance's 30 pre-scaled frames, rebuilt by PrepareScaledFrames.
        /// </summary>
        private List<Bitmap> m_scaledFrames = new List<Bitmap>();
        /// <summary>
        /// Keyed by full prefixed parameter name; created by InitializeControlCurves and read by
        /// UpdateParameterValue.
        /// </summary>
        protected Dictionary<string, ParameterAutomationInfo> m_curves;
        protected WeatherPatch.Element m_elementType;
        private PointF m_center = PointF.Empty;
        /// <summary>
        /// Stays between MIN_OPACITY and MAX_OPACITY; AdjustOpacity raises it and ResetOpacity
        /// returns it to the minimum.
        /// </summary>
        private float m_opacity = MIN_OPACITY;
        protected List<Parameter> m_parameters;
        /// <summary>
        /// True for a parameter only if something can change it during playback;
        /// UpdateParameterValue skips entries that are false.
        /// </summary>
        protected Dictionary<string, bool> m_needUpdates;
        private const float MIN_OPACITY = 0.4f;
        private const float MAX_OPACITY = 1f;
        /// <summary>
        /// Positions of the object parameters in m_parameters, matching the order in which
        /// AddObjectParameters adds them.
        /// </summary>
        private const int PARAM_ACTIVE = 0;
        private const int PARAM_POSX = 1;
        private const int PARAM_POSY = 2;
        private const int PARAM_RADIUS = 3;

        public void AdjustOpacity(PointF pos, Size clientSize)
        {
            // The disc is drawn Radius × width pixels across on both axes, so in height-normalized
            // units its vertical half-size is Radius/2 × width/height, which is why the second
            // ellipse radius is multiplied by the aspect ratio. A distance up to 1 counts as
            // inside: 0 gives 1.0 and 0.5 gives 0.4 + 0.6 × 0.5 = 0.7. Beyond 1 the opacity is
            // left as it was, not lowered.
            float aspectRatio = ((float)clientSize.Width) / ((float)clientSize.Height);
            float halfRadius = this.m_radius * 0.5f;
            float distance = GraphicUtils.DistanceToEllipseCenter(this.m_center, pos, new PointF(halfRadius, halfRadius * aspectRatio));
            if (distance <= 1f)
            {
                this.m_opacity = MIN_OPACITY + ((0.6f * (1f - distance)));
            }
        }

        public virtual void AddParameters(List<Parameter> parameters)
        {
            // Subclasses must override this and the other throwing methods; the base has no
            // parameter set of its own.
            throw new NotImplementedException("Needs to be implemented by the child class.");
        }

        protected void AddObjectParameters()
        {
            // Adds the four shared parameters at indices 0 to 3, which the PARAM_ constants and
            // the Center, Radius and IsActive setters rely on; subclasses call this first after
            // creating m_parameters.
            this.m_parameters.Add(new BooleanParameter(this.m_prefix + "Element Active", "specifies if element is active or not", false, Parameter.NoFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Element Pos X", "position X of the center of the element", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Element Pos Y", "position Y of the center of the element", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Element Radius", "radius of the element", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
        }

        public void Draw(Graphics g, Size clientSize, bool bRealTime)
        {
            // Both the width and height of the bounding box use the client width, so the disc
            // stays circular on a non-square pad, while the center uses width for X and height for
            // Y. Example: width 800, center (0.5, 0.5), radius 0.25 gives a 200-pixel circle
            // centered at (400, half the height).
            RectangleF rect = new RectangleF((clientSize.Width * this.m_center.X) - ((0.5f * this.m_radius) * clientSize.Width), (clientSize.Height * this.m_center.Y) - ((0.5f * this.m_radius) * clientSize.Width), clientSize.Width * this.m_radius, clientSize.Width * this.m_radius);
            if (!this.IsGlobal)
            {
                // Global elements have no area, so only their icon is drawn. Alpha is 255 ×
                // opacity, e.g. 102 at the minimum 0.4.
                Color color = Color.FromArgb((int)(255f * this.m_opacity), this.ElementColors[(int)this.m_elementType]);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, rect);
                }
            }
            // The backdrop appears only when bRealTime is set and the pointer has raised opacity
            // above the minimum; (opacity − 0.4) / 0.6 remaps 0.4–1.0 to 0–1, so 0.7 draws it at
            // half alpha. GetElementBackground returns a new bitmap on each call, hence the
            // Dispose after drawing, and the caller's smoothing mode is put back.
            if (bRealTime && (this.m_opacity > MIN_OPACITY))
            {
                SmoothingMode smoothingMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.None;
                Bitmap elementBackground = this.GetElementBackground(this.m_radius, (this.m_opacity - MIN_OPACITY) / 0.6f);
                Rectangle srcRect = new Rectangle(0, 0, elementBackground.Width, elementBackground.Height);
                g.DrawImage(elementBackground, rect, srcRect, GraphicsUnit.Pixel);
                elementBackground.Dispose();
                g.SmoothingMode = smoothingMode;
            }
            // Chooses the icon index from State; the Hover entries are never chosen here. The icon
            // is drawn at its own pixel size, centered on the element.
            Bitmap picture;
            if (this.m_bIsGlobal)
            {
                if (this.m_bIsSelected)
                {
                    picture = this.SketchPadPictures[(int)State.Global_Selected];
                }
                else
                {
                    picture = this.SketchPadPictures[(int)State.Global_Normal];
                }
            }
            else if (this.m_bIsSelected)
            {
                picture = this.SketchPadPictures[(int)State.Selected];
            }
            else
            {
                picture = this.SketchPadPictures[(int)State.Normal];
            }
            g.DrawImage(picture, (float)((clientSize.Width * this.m_center.X) - (((float)picture.Width) / 2f)), (float)((clientSize.Height * this.m_center.Y) - (((float)picture.Height) / 2f)), (float)picture.Width, (float)picture.Height);
        }

        private Bitmap GetAnimationFrame(WeatherPatch.Element element, int frameNumber)
        {
            // Cuts one frame out of the element's sprite sheet: frame n sits at row n / 5, column
            // n % 5, so frame 12 is row 2, column 2. The returned bitmap is new and belongs to the
            // caller.
            Bitmap frames = m_animationFrames[(int)element];
            int width = frames.Width / 5;
            int height = frames.Height / 6;
            Bitmap frame = new Bitmap(width, height);
            Rectangle destRect = new Rectangle(0, 0, width, height);
            int row = frameNumber / 5;
            int column = frameNumber - (row * 5);
            Rectangle srcRect = new Rectangle(column * width, row * height, width, height);
            using (Graphics graphics = Graphics.FromImage(frame))
            {
                graphics.DrawImage(frames, destRect, srcRect, GraphicsUnit.Pixel);
            }
            return frame;
        }

        private Bitmap GetElementAnimationFrame(WeatherPatch.Element element, int frameNumber, float radius, float opacity)
        {
            Image animationFrame = this.GetAnimationFrame(element, frameNumber);
            // The color matrix is the identity except for the alpha entry, so only transparency
            // changes. The three destination points are the upper-left, upper-right and lower-left
            // corners of the output, which stretch the whole frame into width × height, i.e. the
            // frame size times radius.
            ColorMatrix newColorMatrix = new ColorMatrix(new float[][] { new float[] { 1f, 0f, 0f, 0f, 0f }, new float[] { 0f, 1f, 0f, 0f, 0f }, new float[] { 0f, 0f, 1f, 0f, 0f }, new float[] { 0f, 0f, 0f, opacity, 0f }, new float[] { 0f, 0f, 0f, 0f, 1f } });
            ImageAttributes imageAttr = new ImageAttributes();
            imageAttr.SetColorMatrix(newColorMatrix);
            int width = (int)(animationFrame.Width * radius);
            int height = (int)(animationFrame.Height * radius);
            PointF[] destPara = new PointF[] { new Point(0, 0), new Point(width, 0), new Point(0, height) };
            RectangleF srcRect = new RectangleF(0f, 0f, (float)animationFrame.Width, (float)animationFrame.Height);
            Bitmap image = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.DrawImage(animationFrame, destPara, srcRect, GraphicsUnit.Pixel, imageAttr);
            }
            return image;
        }

        private Bitmap GetElementBackground(float radius, float opacity)
        {
            ColorMatrix newColorMatrix = new ColorMatrix(new float[][] { new float[] { 1f, 0f, 0f, 0f, 0f }, new float[] { 0f, 1f, 0f, 0f, 0f }, new float[] { 0f, 0f, 1f, 0f, 0f }, new float[] { 0f, 0f, 0f, opacity, 0f }, new float[] { 0f, 0f, 0f, 0f, 1f } });
            ImageAttributes imageAttr = new ImageAttributes();
            imageAttr.SetColorMatrix(newColorMatrix);
            // Same alpha-only fade as the animation frames, applied to the subclass's Background
            // image. The size factor is radius × 4, so a radius of 0.25 keeps the image at its
            // native size and 0.5 doubles it; Draw then stretches the result into the disc's
            // rectangle.
            int width = (int)((this.Background.Width * radius) * 4f);
            int height = (int)((this.Background.Height * radius) * 4f);
            PointF[] destPara = new PointF[] { new Point(0, 0), new Point(width, 0), new Point(0, height) };
            RectangleF srcRect = new RectangleF(0f, 0f, (float)this.Background.Width, (float)this.Background.Height);
            Bitmap image = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.DrawImage(this.Background, destPara, srcRect, GraphicsUnit.Pixel, imageAttr);
            }
            imageAttr.Dispose();
            return image;
        }

        private Bitmap GetElementBackground2(float radius, float opacity)
        {
            Image image = GraphicUtils.ChangeImageOpacity(this.Background, opacity);
            int width = (int)(this.Background.Width * radius);
            int height = (int)(this.Background.Height * radius);
            Bitmap scaledImage = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(scaledImage))
            {
                graphics.DrawImage(this.Background, 0, 0);
            }
            return scaledImage;
        }

        /// <summary>
        /// Returns the current modulation slot for a short parameter name of this element type, or
        /// -1 when the name has no modulation destination. Several names share one slot, e.g. both
        /// Far and Close shower density read RainShowersDensity. The name groups here must match
        /// those tested in IsParameterModulated.
        /// </summary>
        private float GetModulatedValue(ref WeatherPatch patch, string paramName)
        {
            switch (this.m_elementType)
            {
                case WeatherPatch.Element.Rain:
                    // Rain: the two shower amplitudes go to RainShowersAmplitude; the remaining
                    // names are tested inside, and an unmatched name breaks out to the -1 return.
                    if (!(paramName == "Far shower amplitude") && !(paramName == "Close shower amplitude"))
                    {
                        if ((paramName == "Far shower density") || (paramName == "Close shower density"))
                        {
                            return patch.Modulations[(int)WeatherPatch.ModDest.RainShowersDensity];
                        }
                        if (((paramName == "Heavy drip amplitude") || (paramName == "Light drip amplitude")) || (paramName == "Close drip amplitude"))
                        {
                            return patch.Modulations[(int)WeatherPatch.ModDest.RainDrippingAmplitude];
                        }
                        if (((paramName == "Heavy drip rate") || (paramName == "Light drip rate")) || (paramName == "Close drip rate"))
                        {
                            return patch.Modulations[(int)WeatherPatch.ModDest.RainDrippingRate];
                        }
                        if (paramName == "Impact amplitude")
                        {
                            return patch.Modulations[(int)WeatherPatch.ModDest.RainImpactAmplitude];
                        }
                        break;
                    }
                    return patch.Modulations[(int)WeatherPatch.ModDest.RainShowersAmplitude];

                case WeatherPatch.Element.Hail:
                    if (paramName == "Shower amplitude")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.HailShowerAmplitude];
                    }
                    if (paramName == "Shower density")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.HailShowerDensity];
                    }
                    if ((paramName == "Hailstone amplitude") || (paramName == "Ice pellet amplitude"))
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.HailPelletsAmplitude];
                    }
                    if ((paramName == "Hailstone rate") || (paramName == "Ice pellet rate"))
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.HailPelletsRate];
                    }
                    break;

                case WeatherPatch.Element.Wind:
                    if (paramName == "Speed")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.WindSpeed];
                    }
                    if (paramName == "Fluctuation")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.WindFluctuation];
                    }
                    break;

                case WeatherPatch.Element.Leaves:
                    if (paramName == "Wind speed")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.LeavesWindSpeed];
                    }
                    if (paramName == "Wind fluctuation")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.LeavesWindFluctuation];
                    }
                    break;

                case WeatherPatch.Element.Thunder:
                    if (paramName == "Thunder amplitude")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.ThunderAmplitude];
                    }
                    if (paramName == "Discharge rate")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.ThunderDischargeRate];
                    }
                    if (paramName == "Lightning amplitude")
                    {
                        return patch.Modulations[(int)WeatherPatch.ModDest.LightningAmplitude];
                    }
                    break;
            }
            return -1f;
        }

        public Bitmap GetScaledAnimationFrame(uint frameNumber)
        {
            // Wraps any frame number into 0–29, e.g. 31 gives frame 1; PrepareScaledFrames must
            // have filled the list first.
            frameNumber = frameNumber % NUM_FRAMES;
            return this.m_scaledFrames[(int)frameNumber];
        }

        protected void InitializeControlCurves(ref Patch patch)
        {
            // Needs m_parameters to exist. Only NumberParameters are considered, and any whose
            // name contains "Element" (the position and radius entries) are left out. A parameter
            // is marked for update if a meta-parameter targets it, it has an automation curve
            // (CurveIndex other than -1), or its modulation destination is active; otherwise its
            // value stays as initialized. UpdateParameterValue indexes both dictionaries directly,
            // so asking it for a name skipped here throws.
            this.m_curves = new Dictionary<string, ParameterAutomationInfo>();
            this.m_needUpdates = new Dictionary<string, bool>();
            foreach (Parameter parameter in this.m_parameters)
            {
                if ((parameter is NumberParameter) && !parameter.Name.Contains("Element"))
                {
                    ParameterAutomationInfo parameterAutomationInfo = patch.GetParameterAutomationInfo(parameter.Name);
                    this.m_curves.Add(parameter.Name, parameterAutomationInfo);
                    bool needsUpdate = true;
                    if (((!patch.MetaParameter_GetAllTargets().Contains(parameter.Name) && (parameterAutomationInfo.CurveIndex == -1)) && !this.IsParameterModulated(ref patch, parameter.Name)))
                    {
                        needsUpdate = false;
                    }
                    this.m_needUpdates.Add(parameter.Name, needsUpdate);
                }
            }
        }

        public virtual void InitializeParameters(ref Patch patch)
        {
            throw new NotImplementedException("Needs to be implemented by the child class.");
        }

        private bool IsParameterModulated(ref Patch patch, string paramName)
        {
            WeatherPatch weatherPatch = patch as WeatherPatch;
            // Uses the text after the first colon as the short name, e.g. "Rain1:Impact amplitude"
            // becomes "Impact amplitude"; a name without a colon is used whole. The patch is
            // expected to be a WeatherPatch, and a parameter counts as modulated only if its
            // destination is active and the name belongs to that destination's group for the
            // current element type.
            string shortName = paramName.Substring(paramName.IndexOf(':') + 1);
            switch (this.m_elementType)
            {
                case WeatherPatch.Element.Rain:
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.RainShowersAmplitude) && ((shortName == "Far shower amplitude") || (shortName == "Close shower amplitude")))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.RainShowersDensity) && ((shortName == "Far shower density") || (shortName == "Close shower density")))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.RainDrippingAmplitude) && (((shortName == "Heavy drip amplitude") || (shortName == "Light drip amplitude")) || (shortName == "Close drip amplitude")))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.RainDrippingRate) && (((shortName == "Heavy drip rate") || (shortName == "Light drip rate")) || (shortName == "Close drip rate")))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.RainImpactAmplitude) && (shortName == "Impact amplitude"))
                    {
                        return true;
                    }
                    break;

                case WeatherPatch.Element.Hail:
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.HailShowerAmplitude) && (shortName == "Shower amplitude"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.HailShowerDensity) && (shortName == "Shower density"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.HailPelletsAmplitude) && ((shortName == "Hailstone amplitude") || (shortName == "Ice pellet amplitude")))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.HailPelletsRate) && ((shortName == "Hailstone rate") || (shortName == "Ice pellet rate")))
                    {
                        return true;
                    }
                    break;

                case WeatherPatch.Element.Wind:
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.WindSpeed) && (shortName == "Speed"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.WindFluctuation) && (shortName == "Fluctuation"))
                    {
                        return true;
                    }
                    break;

                case WeatherPatch.Element.Leaves:
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.LeavesWindSpeed) && (shortName == "Wind speed"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.LeavesWindFluctuation) && (shortName == "Wind fluctuation"))
                    {
                        return true;
                    }
                    break;

                case WeatherPatch.Element.Thunder:
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.ThunderAmplitude) && (shortName == "Thunder amplitude"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.ThunderDischargeRate) && (shortName == "Discharge rate"))
                    {
                        return true;
                    }
                    if (weatherPatch.IsModulated(WeatherPatch.ModDest.LightningAmplitude) && (shortName == "Lightning amplitude"))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        private void MapRange(string paramName, ref float paramValue)
        {
            // Divides three named values into smaller ranges, e.g. a Speed of 100 becomes 0.5;
            // every other name passes through unchanged.
            if (paramName == "Speed")
            {
                paramValue = paramValue / 200f;
            }
            else if (paramName == "Wind speed")
            {
                paramValue = paramValue / 50f;
            }
            else if (paramName == "Tornado diameter")
            {
                paramValue = paramValue / 1000f;
            }
        }

        public void PrepareScaledFrames(WeatherPatch.Element element)
        {
            // Rebuilds the cached frames at half size and half opacity from the shared sprite
            // sheets; GetScaledAnimationFrame reads from this list.
            this.m_scaledFrames.Clear();
            int index = 0;
            while (index < NUM_FRAMES)
            {
                this.m_scaledFrames.Add(this.GetElementAnimationFrame(element, index, 0.5f, 0.5f));
                index++;
            }
        }

        public static void ReadAnimationFrames()
        {
            // Loads one sprite sheet per element name from an Assets folder beside the entry
            // assembly. A file that fails to load is skipped with no placeholder, so list
            // positions match element values only while every earlier file loaded. Each call
            // appends to the shared list without clearing it.
            string directoryName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            directoryName = directoryName + System.IO.Path.DirectorySeparatorChar + "Assets" + System.IO.Path.DirectorySeparatorChar;
            foreach (string elementName in Enum.GetNames(typeof(WeatherPatch.Element)))
            {
                string filename = directoryName + "Weather_" + elementName + "_Frames.png";
                try
                {
                    m_animationFrames.Add(new Bitmap(filename));
                }
                catch
                {
                }
            }
        }

        public void ResetOpacity()
        {
            // Returns to the resting opacity; needed because AdjustOpacity never lowers the value
            // when the pointer leaves the disc.
            this.m_opacity = MIN_OPACITY;
        }

        public virtual float Tick(ref WeatherPatch patch)
        {
            throw new NotImplementedException("Needs to be implemented by the child class.");
        }

        protected void UpdateParameterValue(ref WeatherPatch patch, string paramName, ref float param)
        {
            // Does nothing for parameters that InitializeControlCurves marked as fixed. Otherwise
            // the source is chosen in order: a modulation slot for the short name, converted from
            // inner to display units with the parameter's own scale and range; else a
            // meta-parameter value; else the automation value derived from the current param. When
            // there is no automation curve the value is written without MapRange, while every
            // other source is range-mapped before being stored.
            if (this.m_needUpdates[this.m_prefix + paramName])
            {
                bool mapValue = true;
                float modulatedValue = this.GetModulatedValue(ref patch, paramName);
                if (modulatedValue == -1f)
                {
                    if (!patch.MetaParameter_GetParameterValue(this.m_prefix + paramName, out modulatedValue))
                    {
                        ParameterAutomationInfo info = this.m_curves[this.m_prefix + paramName];
                        modulatedValue = patch.GetAutomationValue(param, ref info);
                        if (info.CurveIndex == -1)
                        {
                            mapValue = false;
                        }
                    }
                }
                else
                {
                    NumberParameter numberParameter = PatchExt.Parameter_GetInfoByName(patch, this.m_prefix + paramName) as NumberParameter;
                    modulatedValue = AudioUtils.InnerValueToDisplayValue(modulatedValue, numberParameter.m_scale, numberParameter.MinValue, numberParameter.MaxValue);
                }
                if (mapValue)
                {
                    this.MapRange(paramName, ref modulatedValue);
                }
                param = modulatedValue;
            }
        }

        public uint CurrentFrame
        {
            get
            {
                return this.m_currentFrame;
            }
            set
            {
                // Wraps to 0 only when set to exactly NUM_FRAMES; larger values are stored as
                // given.
                this.m_currentFrame = value;
                if (this.m_currentFrame == NUM_FRAMES)
                {
                    this.m_currentFrame = 0;
                }
            }
        }

        public WeatherPatch.Element ElementType
        {
            get
            {
                return this.m_elementType;
            }
        }

        /// <summary>
        /// The base returns null here and for the icon array; Draw and GetElementBackground need a
        /// subclass that supplies both.
        /// </summary>
        public virtual Bitmap Background
        {
            get
            {
                return null;
            }
        }

        public PointF Center
        {
            get
            {
                return this.m_center;
            }
            set
            {
                // Also writes X and Y into the Pos X and Pos Y parameters, so m_parameters must
                // have been built by AddParameters first.
                this.m_center = value;
                this.m_parameters[PARAM_POSX].Value = this.m_center.X;
                this.m_parameters[PARAM_POSY].Value = this.m_center.Y;
            }
        }

        public virtual string Name
        {
            get
            {
                return null;
            }
        }

        public virtual Bitmap Picture
        {
            get
            {
                return null;
            }
        }

        public float Radius
        {
            get
            {
                return this.m_radius;
            }
            set
            {
                // Mirrors the value into the Element Radius parameter, with the same requirement
                // as Center.
                this.m_radius = value;
                this.m_parameters[PARAM_RADIUS].Value = this.m_radius;
            }
        }

        public bool IsActive
        {
            get
            {
                return this.m_bIsActive;
            }
            set
            {
                // Mirrors the value into the Element Active parameter at index 0.
                this.m_bIsActive = value;
                this.m_parameters[PARAM_ACTIVE].Value = this.m_bIsActive;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.m_bIsPlaying;
            }
            set
            {
                this.m_bIsPlaying = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.m_bIsSelected;
            }
            set
            {
                this.m_bIsSelected = value;
            }
        }

        public bool IsGlobal
        {
            get
            {
                return this.m_bIsGlobal;
            }
            set
            {
                this.m_bIsGlobal = value;
                // Writes the last parameter in the list, so subclasses must add their global flag
                // last, as RainElement does with "Global (no radius)".
                this.m_parameters[this.m_parameters.Count - 1].Value = this.m_bIsGlobal;
            }
        }

        public List<Parameter> Parameters
        {
            get
            {
                return this.m_parameters;
            }
        }

        public float Amplitude
        {
            get
            {
                return this.m_amplitude;
            }
            set
            {
                this.m_amplitude = value;
            }
        }

        public float LastAttenuation
        {
            get
            {
                return this.m_lastAttenuation;
            }
            set
            {
                this.m_lastAttenuation = value;
            }
        }

        public virtual Bitmap[] SketchPadPictures
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Values double as indices into SketchPadPictures; Global is an alias of Global_Normal,
        /// both 3.
        /// </summary>
        public enum State
        {
            Normal,
            Selected,
            Hover,
            Global = 3,
            Global_Normal = 3,
            Global_Selected = 4,
            Global_Hover = 5
        }
    }
}
