/*
 * Converts bytes to and from a 32-character alphabet that leaves out 0, I, O and U, five bits per
 * character, with no padding. Encoding emits ceil(8n/5) characters for n bytes. Decoding sizes its
 * output as floor(5m/8) bytes for m characters, so a round trip gives back the original byte
 * count.
 */
using System;

namespace Exams.Licensing
{
    internal class LicenseBaseEncoder
    {
        static char[] base32Alphabet = "123456789ABCDEFGHJKLMNPQRSTVWXYZ".ToCharArray();

        /// <summary>
        /// current is the bit offset inside data[count]; at offsets 0 to 3 the next five bits lie
        /// in one byte, and at offsets 4 to 7 they straddle two bytes.
        /// </summary>
        internal static string EncodeToBase32(byte[] data)
        {
            int count, capacity, index;
            int next, current;
            string res;

            count = 0;
            current = 0;

            res = "";

            while (count < data.Length)
            {
                if (data[count] >= 0)
                {
                    capacity = data[count];
                }
                else
                {
                    capacity = data[count] + 256;
                }

                // Example with a single 0xFF byte: offset 0 yields 31 ('Z') and moves to offset 5;
                // here the low 3 bits are shifted left by 2 and joined with zero bits from the
                // missing next byte, giving 28 ('W'), so the output is "ZW".
                if (current > 3)
                {
                    if (count + 1 < data.Length)
                    {
                        if (data[count + 1] >= 0)
                        {
                            next = data[count + 1];
                        }
                        else
                        {
                            next = data[count + 1] + 256;
                        }
                    }
                    else
                    {
                        // Past the last byte, zero bits fill out the final character.
                        next = 0;
                    }

                    index = (capacity & (0xff >> current));
                    current = (current + 5) % 8;
                    index <<= current;
                    index |= next >> (8 - current);
                    count++;
                }
                else
                {
                    index = ((capacity >> (8 - (current + 5))) & 31);
                    current = (current + 5) % 8;
                    if (current == 0)
                    {
                        count++;
                    }
                }

                res += base32Alphabet[index].ToString();
            }

            return res;
        }

        internal static byte[] DecodeFromBase32(string encodedData)
        {
            int i, cur, index, count, lookup;
            byte[] result = new byte[(encodedData.Length * 5) / 8];

            i = 0;
            cur = 0;
            count = 0;
            for (; i < encodedData.Length; i++)
            {
                // Characters outside the alphabet, lowercase letters included, are skipped rather
                // than rejected.
                index = Array.IndexOf(base32Alphabet, encodedData[i]);
                if (index >= 0)
                {
                    lookup = index; // index of char in base32 alphabet

                    // cur counts the bits already filled in result[count]; when cur is 0 to 3 the
                    // five bits fit in this byte, and when cur is 3 they complete it exactly.
                    if (cur <= 3)
                    {
                        cur = (cur + 5) % 8;
                        if (cur == 0)
                        {
                            result[count] |= (byte)lookup;
                            count++;
                            if (count >= result.Length)
                            {
                                break;
                            }
                        }
                        else
                        {
                            result[count] |= (byte)(lookup << (8 - cur));
                        }
                    }
                    else
                    {
                        // Otherwise the top bits finish this byte and the rest start the next;
                        // decoding "ZW" puts 248 and then 7 into one byte, giving 255.
                        cur = (cur + 5) % 8;
                        result[count] |= (byte)(lookup >> cur);
                        count++;
                        if (count >= result.Length)
                        {
                            break;
                        }
                        result[count] |= (byte)(lookup << (8 - cur));
                    }
                }
            }

            return result;
        }
    }
}
