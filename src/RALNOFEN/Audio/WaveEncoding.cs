/*
 * Converts between RIFF WAVE files and interleaved float samples. LoadFile walks the chunk list
 * and keeps the fields of the fmt chunk. It decodes the first data chunk sample by sample through
 * ReadSample, which chooses a decoding from the format code and bit depth. LoadBGCStream wraps the
 * result in a SimpleAudioClip. SaveFile writes a 44-byte header followed by 16-bit samples.
 * Failures are logged with Debug.LogError and returned as false, not thrown.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace RALNOFEN.Audio
{
    /// <summary>
    /// Reads and writes RIFF WAVE files: PCM 8/16/24/32-bit and IEEE float 32/64-bit are read,
    /// 16-bit PCM is written. Samples are interleaved floats in [-1, 1].
    /// </summary>
    public static class WaveEncoding
    {
        /// <summary>Loads a file's samples; false (samples null) when it is missing or unreadable.</summary>
        public static bool LoadFile(string filepath, out int channels, out float[] samples) =>
            LoadFile(filepath, out channels, out samples, out _);

        public static bool LoadFile(string filepath, out int channels, out float[] samples, out int samplingRate)
        {
            // The outputs are cleared first so that every early return leaves them empty.
            channels = 0;
            samples = null;
            samplingRate = 0;
            if (!File.Exists(filepath))
            {
                Debug.LogError($"WAV file not found: {filepath}");
                return false;
            }
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(filepath)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                        throw new InvalidDataException("Not a RIFF file");
                    // This is the RIFF size field. It is skipped, and the loop below relies on the
                    // stream length instead.
                    reader.ReadInt32();
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                        throw new InvalidDataException("Not a WAVE file");

                    int format = 0, bits = 0;
                    // A chunk header is 8 bytes (id and size), so a trailing fragment shorter than
                    // that ends the scan.
                    while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                    {
                        string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                        int size = reader.ReadInt32();
                        // Chunk bodies are padded to an even length, so the pad byte is added to
                        // the size. For example, a chunk of size 5 is followed by the next header
                        // 6 bytes later.
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ")
                        {
                            format = reader.ReadInt16();
                            channels = reader.ReadInt16();
                            samplingRate = reader.ReadInt32();
                            reader.ReadInt32();
                            reader.ReadInt16();
                            bits = reader.ReadInt16();
                            // For the extensible format, the real format code is the first two
                            // bytes of the SubFormat GUID. It comes after cbSize, valid bits and
                            // the channel mask, which are skipped here.
                            if (format == 0xFFFE && size >= 40)
                            {
                                reader.ReadInt16();
                                reader.ReadInt16();
                                reader.ReadInt32();
                                format = reader.ReadInt16();
                            }
                        }
                        else if (id == "data")
                        {
                            // The decoding depends on bits and format, so fmt must come before
                            // data.
                            if (channels <= 0) throw new InvalidDataException("data chunk before fmt chunk");
                            int bytesPerSample = bits / 8;
                            // The count is clamped to the bytes actually present, so a truncated
                            // file yields fewer samples instead of reading past the end. The count
                            // covers all channels interleaved, not frames.
                            int count = Math.Min(size, (int)(reader.BaseStream.Length - reader.BaseStream.Position)) / bytesPerSample;
                            samples = new float[count];
                            for (int i = 0; i < count; i++)
                                samples[i] = ReadSample(reader, format, bits);
                            return true;
                        }
                        reader.BaseStream.Position = next;
                    }
                    throw new InvalidDataException("No data chunk");
                }
            }
            catch (Exception e)
            {
                Debug.LogError($"Failed to read WAV file {filepath}: {e.Message}");
                // The outputs are cleared again because the fmt chunk may already have set
                // channels before the failure.
                channels = 0;
                samples = null;
                return false;
            }
        }

        private static float ReadSample(BinaryReader reader, int format, int bits)
        {
            // Format code 3 is IEEE float. 64-bit values are narrowed to float.
            if (format == 3)
                return bits == 64 ? (float)reader.ReadDouble() : reader.ReadSingle();
            switch (bits)
            {
                // 8-bit PCM is unsigned with silence at 128.
                case 8: return (reader.ReadByte() - 128) / 128f;
                case 16: return reader.ReadInt16() / 32768f;
                case 24:
                    // Casting the top byte to sbyte sign-extends the 24-bit value. For example,
                    // the bytes 00 00 80 give -128 << 16 = -8388608, which maps to -1.0.
                    int b0 = reader.ReadByte(), b1 = reader.ReadByte(), b2 = (sbyte)reader.ReadByte();
                    return ((b2 << 16) | (b1 << 8) | b0) / 8388608f;
                case 32: return reader.ReadInt32() / 2147483648f;
                default: throw new InvalidDataException($"Unsupported sample size {bits}");
            }
        }

        /// <summary>Loads a file as a stream; false (stream null) on failure.</summary>
        public static bool LoadBGCStream(string filepath, out IBGCStream stream)
        {
            stream = null;
            if (!LoadFile(filepath, out int channels, out float[] samples, out int samplingRate))
                return false;
            stream = new SimpleAudioClip(samples, channels, samplingRate);
            return true;
        }

        /// <summary>
        /// This is the same as LoadBGCStream under another name.
        /// </summary>
        public static bool LoadRALNOFENStream(string filepath, out IBGCStream stream) => LoadBGCStream(filepath, out stream);

        /// <summary>
        /// Writes interleaved samples as 16-bit PCM (clipped to [-1, 1]). An existing file is
        /// replaced only when overwrite is set. The folder is created when missing.
        /// </summary>
        public static bool SaveFile(string filepath, int channels, int samplingRate, float[] samples, bool overwrite = false)
        {
            // The existence check runs before the try block, so a refusal to overwrite is logged
            // separately from write errors.
            if (File.Exists(filepath) && !overwrite)
            {
                Debug.LogError($"WAV file exists and overwrite is not set: {filepath}");
                return false;
            }
            try
            {
                string dir = Path.GetDirectoryName(filepath);
                // GetDirectoryName is empty for a bare file name, which needs no folder.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                using (var writer = new BinaryWriter(File.Create(filepath)))
                {
                    int dataSize = samples.Length * 2;
                    writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                    // 36 counts "WAVE", the 8-byte fmt header with its 16-byte body, and the
                    // 8-byte data header.
                    writer.Write(36 + dataSize);
                    writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                    writer.Write(Encoding.ASCII.GetBytes("fmt "));
                    writer.Write(16);
                    writer.Write((short)1);
                    writer.Write((short)channels);
                    writer.Write(samplingRate);
                    // These are the byte rate and then the block align, both for 2-byte samples.
                    writer.Write(samplingRate * channels * 2);
                    writer.Write((short)(channels * 2));
                    writer.Write((short)16);
                    writer.Write(Encoding.ASCII.GetBytes("data"));
                    writer.Write(dataSize);
                    // The upper clip is 32767/32768, so 1.0 becomes 32767 instead of overflowing
                    // short, while -1.0 becomes -32768.
                    foreach (float s in samples)
                        writer.Write((short)Math.Round(Math.Max(-1f, Math.Min(32767f / 32768f, s)) * 32768f));
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Failed to write WAV file {filepath}: {e.Message}");
                return false;
            }
        }
    }
}
