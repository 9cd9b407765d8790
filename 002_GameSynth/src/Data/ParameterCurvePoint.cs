/*
 * One sample of a drawn curve: an X/Y position, pen pressure and a time value, all set by the
 * constructor.
 */
namespace GameSynth.Data
{
    public class ParameterCurvePoint
    {
        public float PosX;
        public float PosY;
        public float Pressure;
        public uint Time;

        public ParameterCurvePoint( float posX, float posY, float pressure, uint time )
        {
            PosX = posX;
            PosY = posY;
            Pressure = pressure;
            Time = time;
        }
    }
}
