/*
 * Reads and writes a small payload kept inside an image file at fixed byte offsets: a four-byte
 * marker at 0x74, the payload length in the single byte at 0x71, and the payload from 0x78 on. Add
 * inserts the marker and payload only when the marker is absent. Read returns the payload, or {0}
 * when none is found.
 */
using System.Drawing.Imaging;
using System.IO;

namespace Raldelio {
    // チャンクデータを操作するクラス
    class Chunk {
        public static byte[] Read(string image_path) {
            byte[] bytes;
            using(FileStream fs = new FileStream(image_path, FileMode.Open)) {
                using(BinaryReader binaryReader = new BinaryReader(fs)) {
                    bytes = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
                }
            }

            // The length is one byte, so at most 255 payload bytes come back. A file shorter than
            // 0x78 bytes throws IndexOutOfRangeException here.
            if(bytes[0x74] == (byte)'z' && bytes[0x75] == (byte)'p' && bytes[0x76] == (byte)'d' && bytes[0x77] == (byte)'a') {
                byte[] chunk = new byte[bytes[0x71]];
                for(int i = 0; i < bytes[0x71]; i++) {
                    chunk[i] = bytes[i + 0x78];
                }
                return chunk;
            } else {
                return new byte[] { 0x00 };
            }
        }

        public static void Add(string image_path, byte[] data) {
            byte[] a;
            using(FileStream fs = new FileStream(image_path, FileMode.Open)) {
                using(BinaryReader binaryReader = new BinaryReader(fs)) {
                    a = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
                }
            }

            byte[] b;
            if(a[0x74] == (byte)'z' && a[0x75] == (byte)'p' && a[0x76] == (byte)'d' && a[0x77] == (byte)'a') {
                // A file that already carries the marker is written back unchanged, so an existing
                // payload is kept rather than replaced.
                b = a;
            } else {
                // The new size is the original plus 8 header bytes plus the payload: bytes before
                // 0x74 are copied, then the marker, the payload and the shifted tail.
                b = new byte[a.Length + data.Length + 8];
                for(int i = 0; i < 0x74; i++) {
                    b[i] = a[i];
                }
                b[0x71] = (byte)data.Length;
                new byte[] { (byte)'z', (byte)'p', (byte)'d', (byte)'a' }.CopyTo(b, 0x74);
                for(int i = 0; i < data.Length; i++) {
                    b[i + 0x78] = data[i];
                }
                // Copies the original tail from a[0x74], shifted by 8 plus the payload length.
                for(int i = 0x74 + 8 + data.Length; i < a.Length + data.Length + 8; i++) {
                    b[i] = a[i - 8 - data.Length];
                }
            }

            // FileMode.Create truncates, so the whole file is rewritten from b.
            using(FileStream fs2 = new FileStream(image_path, FileMode.Create)) {
                using(BinaryWriter binaryWriter = new BinaryWriter(fs2)) {
                    binaryWriter.Write(b);
                }
            }
        }
    }
}
