/*
 * Turns cursor shapes received as ShapeData into images handed to the window manager. Colour
 * shapes go straight to CreateImageCursor as 32-bit pixels. Masked and monochrome shapes are first
 * expanded into such a pixel buffer, which is written back into cursorShape.Data and then passed
 * on. A one-pixel transparent cursor is built once, cached in a static field and reused to hide
 * the pointer. A builder sets no cursor when the dimensions or data fail its checks.
 */
using System;
using System.Collections;
using System.Linq;
using AppKit;
using CoreGraphics;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.Mouse
{
    public static class CursorManager
    {
        private static readonly CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();
        private static NSCursor _invisibleCursor;

        public static void CreateImageCursor(ShapeData cursorShape, IMacOsWindowManager windowManager)
        {
            var width = (int)cursorShape.Width;
            var height = (int)cursorShape.Height;
            const int bitsPerComponent = 8;
            const int bitsPerPixel = 32;

            if (width <= 0 || height <= 0 || cursorShape.Data == null ||
                cursorShape.Data.Length < (long)width * height * 4)
                return;

            // Pixels are 4 bytes with no row padding; the little-endian alpha-first format reads
            // each pixel's bytes in B, G, R, A order.
            var bytesPerRow = width * 4;

            using (var cgDataProvider = new CGDataProvider(cursorShape.Data))
            using (var cgImage = new CGImage(width, height, bitsPerComponent, bitsPerPixel, bytesPerRow, colorSpace, CGBitmapFlags.First | CGBitmapFlags.ByteOrder32Little, cgDataProvider, null, false, CGColorRenderingIntent.Default))
            {
                windowManager.SetCursor(cgImage, width, height, cursorShape.HotX, cursorShape.HotY);
            }
        }

        public static void CreateMaskedCursor(ShapeData cursorShape, IMacOsWindowManager windowManager)
        {
            var data = cursorShape.Data;
            var width = (int)cursorShape.Width;
            var height = (int)cursorShape.Height;
            if (data == null || width <= 0 || height <= 0 || (long)width * height * 4 > int.MaxValue)
                return;

            // The first half of the bytes becomes the mask and the rest the XOR plane. Each byte
            // is bit-reversed because BitArray indexes from the least significant bit, so after
            // reversal index 0 is the first byte's top bit.
            var mask = data.Take(data.Length / 2).Select(ReverseBits).ToArray(); //each mask bit corresponds to one ARGB32 value
            var xor = data.Skip(data.Length / 2).Select(ReverseBits).ToArray();
            
            //number of bits skipped at the end of every mask row
            var offset = (32 - width % 32) % 32;

            // Mask rows are padded to 32 bits, so offset is 12 for width 20 and 0 for width 32.
            // This rejects data whose mask lacks the last pixel's bit, (height-1) times the padded
            // row length plus width minus one.
            if ((long)(height - 1) * (width + offset) + width > (long)mask.Length * 8)
                return;

            var maskBitArray = new BitArray(mask);
            var xorBitArray = new BitArray(xor);
            data = new byte[width*height*4]; //for using with ARGB32 format
            var iter = 0;

            for (var i = 0; i < width * height; i++)
            {
                var bytePos = i * 4;
                var aPos = bytePos;
                var rPos = bytePos + 1;
                var gPos = bytePos + 2;
                var bPos = bytePos + 3;
                // Mask 0 with XOR 0 gives opaque black, mask 0 with XOR 1 opaque white, mask 1
                // with XOR 1 also opaque black, and mask 1 with XOR 0 leaves a zero, transparent
                // pixel.
                if (!maskBitArray[iter] && !xorBitArray[iter])
                {
                    //black
                    data[bPos] =
                        0xFF; //apparently ARGB values are passed in the BGRA order so Blue value ends up being at the Alpha place and vice-versa
                }
                else if (!maskBitArray[iter] && xorBitArray[iter])
                {
                    //white
                    data[aPos] = 0xFF;
                    data[rPos] = 0xFF;
                    data[gPos] = 0xFF;
                    data[bPos] = 0xFF;
                }
                else if (maskBitArray[iter] && xorBitArray[iter])
                {
                    data[bPos] = 0xFF;
                }

                iter++;
                //extra shifts are needed every time we reach the next line to ensure correct arrangement
                if (i % width == width - 1)
                    iter += offset;
            }

            // The expanded pixels replace cursorShape.Data, so the caller's ShapeData is changed.
            cursorShape.Data = data;
            CreateImageCursor(cursorShape, windowManager);
        }

        public static void ShowInvisibleCursor(IMacOsWindowManager windowManager)
        {
            if (_invisibleCursor == null)
            {
                _invisibleCursor = CreateInvisibleCursor();
            }

            windowManager.SetCursor(_invisibleCursor);
        }

        //helper method to reverse bits in bytes
        private static byte ReverseBits(byte b)
        {
            byte result = 0;
            byte lsbOnly = 0;
            // Walks the input from its top bit down while shifting result right, so the bits come
            // out mirrored: 0x01 becomes 0x80 and 0x0F becomes 0xF0.
            for (lsbOnly = 0x80; Convert.ToInt32(lsbOnly) > 0; lsbOnly >>= 1)
            {
                result >>= 1;
                if ((b & lsbOnly) != 0)
                    result |= 0x80;
            }

            return result;
        }

        public static void CreateMonchromeCursor(ShapeData cursorShape, IMacOsWindowManager windowManager)
        {
            var height = (int)cursorShape.Height;
            var width = cursorShape.Width;
            if (cursorShape.Data == null || height <= 0 || width <= 0 || (long)width * height * 4 > int.MaxValue)
                return;

            var xorMask = cursorShape.Data.Skip(height * 2).ToArray();
            var maskRows = height / 2;
            // Only the first height/2 rows are filled, one bit per pixel after skipping height*2
            // bytes; this rejects data too short for the last byte those rows read. Remaining rows
            // stay zero and so are transparent.
            if (maskRows > 0 && xorMask.Length <= (long)(maskRows - 1) * width / 8 + ((long)width - 1) / 8)
                return;

            var pixels = new uint[width * height];

            const uint bitSetPattern = 128;
            uint setPixel = bitSetPattern; //each byte represent 8 horizontal pixels 
            //               7 6 5 4 3 2 1 0
            for (var row = 0; row < height / 2; row++)
                for (uint col = 0; col < width; col++)
                {
                    // Example: width 32, row 2, column 9 reads byte 2*32/8 + 9/8 = 9. setPixel
                    // steps from 128 down to 1 and wraps, and is not reset at a row start.
                    if ((xorMask[(row * width / 8) + (col / 8)] & setPixel) != 0) // if pixel is set - it is black
                        pixels[(row * width) + col] = 0xFF000000;
                    else
                        pixels[(row * width) + col] = 0x00000000; // else, it's transparent 
                    // shift mask 
                    if (setPixel == 1)
                        setPixel = bitSetPattern;
                    else
                        setPixel >>= 1;
                }

            var data = new byte[width * height * 4];
            // On a little-endian Mac, 0xFF000000 is copied as bytes 00 00 00 FF, which the B, G,
            // R, A layout reads as opaque black.
            Buffer.BlockCopy(pixels, 0, data, 0, data.Length);
            cursorShape.Data = data;
            CreateImageCursor(cursorShape, windowManager);
        }        

        private static NSCursor CreateInvisibleCursor()
        {
            const int width = 1, height = 1;
            const int bitsPerComponent = 8;
            const int bitsPerPixel = 32;
            var bytesPerRow = width * 4;

            // The single pixel is all zero, so alpha is 0 and the cursor draws nothing.
            using (var cgDataProvider = new CGDataProvider(new byte[] { 0x00, 0x00, 0x00, 0x00 }))
            using (var cgImage = new CGImage(width, height, bitsPerComponent, bitsPerPixel, bytesPerRow, colorSpace, CGBitmapFlags.First | CGBitmapFlags.ByteOrder32Little, cgDataProvider, null, false, CGColorRenderingIntent.Default))
            {
                using (var image = new NSImage(cgImage, new CGSize(width, height)))
                {
                    return _invisibleCursor = new NSCursor(image, new CGPoint(0, 0));
                }
            }
        }
    }
}
