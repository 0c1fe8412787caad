/*
 * Fixed-size byte ring in which AddBytes writes at one index and Read consumes at another, both
 * wrapping modulo the size under a lock on the backing array.
 */
namespace WorkSpacesClient.macOS.InSession.Audio;

public class CircularBuffer {
    private readonly byte[] _buffer;
    private readonly int _size;
    private int _writeIndex { get; set; }
    private int _readIndex { get; set; }
    private int _unreadCount;

    public CircularBuffer(int size) {
        _buffer = new byte[size];
        _size = size;
        _writeIndex = 0;
        _readIndex = 0;
    }

    public void AddBytes(byte[] bytes, int writeSize) {
        lock (_buffer) {
            // A negative count means Read took more bytes than were written: with size 8,
            // readIndex 2 and count 0, Read(4) leaves count -4 and readIndex 6, so writing resumes
            // at 6 and the new bytes are read next.
            if (_unreadCount < 0) {
                _writeIndex = _readIndex;
                _unreadCount = 0;
            }

            for (var i = 0; i < writeSize; i++) {
                _buffer[_writeIndex] = bytes[i];

                _writeIndex = (_writeIndex + 1) % _size;
            }
            // The count saturates at the capacity, and the read index is not moved, so on overflow
            // older unread bytes are overwritten in place.
            _unreadCount = Math.Min(_unreadCount + writeSize, _size);
        }
    }

    public byte[] Read(int size) {
        var output = new byte[size];
        lock (_buffer) {
            for (var i = 0; i < size; i++) {
                output[i] = _buffer[_readIndex];

                //set as zero to improve audio quality
                _buffer[_readIndex] = 0;
                _readIndex = (_readIndex + 1) % _size;
            }
            _unreadCount -= size;
        }

        return output;
    }
}
