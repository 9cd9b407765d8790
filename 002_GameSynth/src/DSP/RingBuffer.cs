/*
 * Holds a fixed-length circular array of samples with separate write and read cursors that wrap at
 * Length, plus an interpolated reader for any fractional position. The read cursor starts one slot
 * ahead of the write cursor. Calling Write then Read on each sample therefore returns the sample
 * written Length - 1 calls earlier. Push and Add advance both cursors together, keeping that gap.
 */
namespace GameSynth.DSP
{
    /// <summary>
    /// Store the incoming audio to the buffer
    /// </summary>
    class RingBuffer
    {
        uint _readCursor;
        uint _writeCursor;
        uint _length;
        float[] _data;

        /// <summary>
        /// Indexes the raw array without wrapping, so index must lie in 0..Length-1.
        /// </summary>
        public float this[int index]
        {
            get { return _data[index]; }
        }

        public uint WriteCursor
        { get { return _writeCursor; } }

        public uint ReadCursor
        { get { return _readCursor; } }

        public uint Length
        { get { return _length; } }

        public RingBuffer(uint length)
        {
            _data = new float[length];
            _length = length;
            _readCursor = 1;
            _writeCursor = 0;
        }

        /// <summary>
        /// Zeroes the samples but leaves both cursors where they are.
        /// </summary>
        public void Clear()
        {
            for (uint i = 0; i < _length; i++)
            {
                _data[i] = 0f;
            }
        }

        public void Write(float data)
        {
            _data[_writeCursor] = data;
            _writeCursor = (++_writeCursor >= _length) ? 0 : _writeCursor;
        }

        public float Read()
        {
            float val = _data[_readCursor];
            _readCursor = (++_readCursor >= _length) ? 0 : _readCursor;
            return val;
        }

        public float FractionalRead(float index)
        {
            float _lengthF = _length;

            // Wraps the index into 0..Length. With Length 8, -1.25 becomes 6.75, which reads 0.25
            // of slot 6 plus 0.75 of slot 7; 7.5 blends slot 7 with slot 0.
            if (index < 0f)
                index -= ((float)System.Math.Floor(index / _lengthF) * _lengthF);

            if (index >= _lengthF)
                index -= (int)(index / _lengthF) * _lengthF;

            int indexI0 = (int)index;
            int indexI1 = indexI0 + 1;
            float ratio = index - indexI0;

            if (indexI1 == _lengthF)
                indexI1 = 0;

            return (_data[indexI0] * (1f - ratio)) + (_data[indexI1] * ratio);
        }

        public float Push(float data)
        {
            // Returns the value about to be overwritten, which is the one written Length writes
            // earlier.
            float val = _data[_writeCursor];
            Write(data);
            _readCursor++;
            if (_readCursor >= _length)
                _readCursor = 0;
            return val;
        }

        public void Add(float data)
        {
            float val = _data[_writeCursor];
            Write(data);
            _readCursor++;
            if (_readCursor >= _length)
                _readCursor = 0;
        }
    }
}
