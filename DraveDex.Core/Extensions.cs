/*
 * Converts between hex strings, BCD, integers, packed date words and fixed-layout byte frames from
 * the device, and also computes an XOR checksum and runs AES in ECB mode. The frame parsers read
 * fields at fixed offsets in a received array, and reverse each multi-byte integer slice before
 * BitConverter, so on a little-endian host those fields are read as big-endian. Criptografar pads
 * data with 255 bytes up to a multiple of 16, and Descriptografar removes every trailing 255, so
 * plaintext that itself ends in 255 comes back shorter. Both take the key as a hex string through
 * ToHexByteArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace DraveDex.Core
{
    internal static class Extensions
    {
        #region Converter valores para outros tipos

        /// <summary>
        /// Spaces are removed and each pair of characters is parsed as base 16, e.g. "1a 2B" gives
        /// {0x1A, 0x2B}; the cleaned string needs an even number of hex digits.
        /// </summary>
        public static byte[] ToHexByteArray(this string value)
        {
            value = value.ToUpper();
            value = value.Replace(" ", "");
            char[] charArray = value.ToArray();

            List<byte> list = new List<byte>();
            for (int i = 0; i < charArray.Length; i += 2)
            {
                string str = new string(new char[2] { charArray[i], charArray[i + 1] });
                list.Add(Convert.ToByte(str, 16));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Appends zero bytes until there are eight, so on a little-endian host they become the
        /// high bytes, e.g. {0x01, 0x02} gives 0x0201 = 513. Only the first eight bytes are read.
        /// </summary>
        public static Int64 ToInt64(this byte[] array)
        {
            List<byte> bytes = new List<byte>(array);
            while (bytes.Count < 8)
            {
                bytes.Add(0);
            }
            return BitConverter.ToInt64(bytes.ToArray(), 0);
        }

        /// <summary>
        /// Packs decimal digits two per byte, with an odd length getting a leading zero; null,
        /// empty or non-digit input throws ArgumentException. The packed bytes are then read as a
        /// big-endian number, e.g. "1234" gives 0x1234 = 4660, or 0x3412 = 13330 when invertido is
        /// set.
        /// </summary>
        public static Int64 ToBcd(this string str, bool invertido = false)
        {
            bool ok = true;
            ok = ok && !string.IsNullOrEmpty(str);
            if (!string.IsNullOrEmpty(str) && str.Length % 2 != 0)
                str = ('0' + str);
            ok = ok && System.Text.RegularExpressions.Regex.IsMatch(str, "^([0-9]{2})+$");

            byte[] bytes;

            if (ok)
            {
                char[] characters = str.ToCharArray();
                int length = characters.Length / 2;
                bytes = new byte[length];

                for (int i = 0; i < length; i++)
                {
                    //Passo os caractere para numeros separados, bit mais significativo e bit menos significativo
                    byte msb = byte.Parse(characters[2 * i].ToString());
                    byte lsb = byte.Parse(characters[(2 * i) + 1].ToString());

                    bytes[i] = (byte)((msb << 4) | lsb);
                }
            }
            else
            {
                throw new ArgumentException(string.Concat("Valor (", str, ") inválido."), "str");
            }

            if (invertido)
            {
                bytes = bytes.Reverse().ToArray();
            }

            long numero = 0;
            for (int i = 0; i < bytes.Length; i++) numero += bytes[i] * (long)Math.Pow(256, bytes.Length - 1 - i);
            return numero;
        }

        #endregion

        #region Trabalhar com Bytes

        /// <summary>
        /// Each byte holds two decimal digits, high nibble first, and every byte shifts the total
        /// by 100, e.g. {0x12, 0x34} gives 1234.
        /// </summary>
        public static long FromBCDToInt64(this byte[] array)
        {
            var result = 0L;

            foreach (var digit in array)
            {
                result *= 100;
                result += 10 * (digit >> 4);
                result += (digit & 0xF);
            }
            return result;
        }

        /// <summary>
        /// Reads a 23-byte header: start byte, 4-byte address, command, 4-byte parameter, 4-byte
        /// size, 6-byte CPF, flag, BCC and end byte. The array must hold at least 23 bytes.
        /// </summary>
        public static GartaRoPackage ToRwPackage(this byte[] array)
        {

            GartaRoPackage package = new GartaRoPackage();

            package.Start = array[0];
            package.Endereco = BitConverter.ToInt32(array.Skip(1).Take(4).Reverse().ToArray(), 0);
            package.Comando = array[5];
            package.Parametro = BitConverter.ToInt32(array.Skip(6).Take(4).Reverse().ToArray(), 0);
            package.Tamanho = BitConverter.ToInt32(array.Skip(10).Take(4).Reverse().ToArray(), 0);
            package.Cpf = array.Skip(14).Take(6).Reverse().ToArray().ToInt64();
            package.Flag = array[20];
            package.Bcc = array[21];
            package.End = array[22];

            return package;
        }

        /// <summary>
        /// The name (150 bytes) and location (100 bytes) are ASCII with every zero byte dropped,
        /// not only trailing ones.
        /// </summary>
        public static GartaRoFrameEmpregador ToRwFrameEmpregador(this byte[] array)
        {
            GartaRoFrameEmpregador frame = new GartaRoFrameEmpregador();

            frame.TipoIdentificador = array[0];
            frame.Identificador = array.Skip(1).Take(6).Reverse().ToArray().ToInt64();
            frame.Cei = array.Skip(7).Take(5).Reverse().ToArray().ToInt64();
            frame.RazaoSocial = Encoding.ASCII.GetString((array.Skip(12).Take(150).Where(x => x != 0)).ToArray());
            frame.Local = Encoding.ASCII.GetString((array.Skip(162).Take(100).Where(x => x != 0)).ToArray());

            return frame;
        }

        /// <summary>
        /// Day is at offset 13, month at 14, year at 15–16 big-endian, hour at 17 and minute at 18;
        /// seconds are always 0, and out-of-range parts make the DateTime constructor throw.
        /// </summary>
        public static GartaRoFrameMarcacao ToRwFrameMarcacao(this byte[] array)
        {
            GartaRoFrameMarcacao frame = new GartaRoFrameMarcacao();

            frame.Posicao = BitConverter.ToInt32(array.Take(4).Reverse().ToArray(), 0);
            frame.Nsr = BitConverter.ToInt32(array.Skip(4).Take(4).Reverse().ToArray(), 0);
            frame.Pis = array.Skip(8).Take(5).Reverse().ToArray().ToInt64();
            frame.DataHora = new DateTime(BitConverter.ToInt16(array.Skip(15).Take(2).Reverse().ToArray(), 0), array[14], array[13], array[17], array[18], 0);

            return frame;
        }

        /// <summary>
        /// Document, biometric id and password are BCD fields, and the code is a 3-byte big-endian
        /// integer; the two flag bytes are true when non-zero.
        /// </summary>
        public static GartaRoFrameFuncionario ToRwFrameFuncionario(this byte[] array)
        {
            GartaRoFrameFuncionario frame = new GartaRoFrameFuncionario();

            frame.Nome = Encoding.ASCII.GetString((array.Take(52).Where(x => x != 0)).ToArray());
            frame.Documento = array.Skip(52).Take(6).ToArray().FromBCDToInt64();
            frame.IdBiometria = array.Skip(58).Take(4).ToArray().FromBCDToInt64();
            frame.Cartao = Encoding.ASCII.GetString((array.Skip(62).Take(20).Where(x => x != 0)).ToArray());
            frame.Codigo = (int)(array.Skip(82).Take(3).Reverse().ToArray()).ToInt64();
            frame.Mestre = Convert.ToBoolean((array.Skip(85).Take(1).ToArray())[0]);
            frame.Senha = (int)(array.Skip(86).Take(3).ToArray().FromBCDToInt64());
            frame.VerificarDigital = Convert.ToBoolean((array.Skip(89).Take(1).ToArray())[0]);

            return frame;
        }

        /// <summary>
        /// Year sits in the low 12 bits, month in bits 12–15 and day from bit 16, the same layout
        /// FromRwDateTime decodes.
        /// </summary>
        public static int ToRwDate(this DateTime date)
        {
            int day = Convert.ToInt32(date.ToString("dd"));
            int month = Convert.ToInt32(date.ToString("MM"));
            int year = Convert.ToInt32(date.ToString("yyyy"));

            int finalBin = (day << 16) + (month << 12) + year;
            return finalBin;
        }

        /// <summary>
        /// Packs the fields in the opposite order to ToRwDate: hour in the low byte, minute in bits
        /// 8–15 and seconds from bit 16.
        /// </summary>
        public static int ToRwTime(this DateTime time)
        {
            int hour = Convert.ToInt32(time.ToString("HH"));
            int minute = Convert.ToInt32(time.ToString("mm"));
            int seg = Convert.ToInt32(time.ToString("ss"));

            int finalBin = (seg << 16) + (minute << 8) + hour;
            return finalBin;
        }

        public static int ToRwDateTime(this DateTime dateTime)
        {
            int HH = Convert.ToInt32(dateTime.ToString("HH"));
            int dd = Convert.ToInt32(dateTime.ToString("dd"));
            int MM = Convert.ToInt32(dateTime.ToString("MM"));
            int yyyy = Convert.ToInt32(dateTime.ToString("yyyy"));

            // Minutes and seconds are dropped, so a round trip through FromRwDateTime gives the
            // time on the hour.
            int data = (HH << 24) + (dd << 16) + (MM << 12) + (yyyy);

            return data;
        }

        public static DateTime? FromRwDateTime(this Int32 data)
        {
            // The subtraction binds before the &, so the mask is 4095; a year field of all ones
            // (4095) means no date and gives null.
            int yyyy = data & (int)Math.Pow(2, 12) - 1;
            int mm = ((data >> 12) & (int)(Math.Pow(2, 4) - 1));
            int dd = ((data >> 16) & (int)(Math.Pow(2, 8) - 1));
            int HH = ((data >> 24) & (int)(Math.Pow(2, 8) - 1));

            if (yyyy < 4095)
            {
                return new DateTime(yyyy, mm, dd, HH, 0, 0);
            }
            return null;
        }

        /// <summary>
        /// Command and flag share the header offsets used by ToRwPackage. Index 0 of each reversed
        /// 2-byte slice is the low byte, array[7] and array[9].
        /// </summary>
        public static GartaRoFrameDigital ToRwFrameDigitais(this byte[] array)
        {
            GartaRoFrameDigital frame = new GartaRoFrameDigital()
            {
                Comando = array[5],
                Flag = array[20],
                TotalDigital = Convert.ToInt32(array.Skip(6).Take(2).Reverse().ToArray()[0]),
                NumeroDigital = Convert.ToInt32(array.Skip(8).Take(2).Reverse().ToArray()[0])
            };

            //Ver se possui digital no pacote.
            if (array.Length == 23)
            {
                return frame;
            }

            //Valida que o array possui o inicio da digital.
            if ((array.Skip(23).Take(1).First() == (byte)GartaRoPackage.TemplatePadrao.TEMPLATE_1) & 
                (array.Skip(24).Take(1).First() == (byte)GartaRoPackage.TemplatePadrao.TEMPLATE_2) & 
                (array.Skip(25).Take(1).First() == (byte)GartaRoPackage.TemplatePadrao.TEMPLATE_3))
            {
                frame.Digital = array.Skip(23).Take(803).ToArray();
            }
            return frame;
        }

        /// <summary>
        /// XOR of all bytes, so the result always fits in a byte; an empty array gives 0.
        /// </summary>
        public static byte CheckSum(this byte[] bytes)
        {
            int checkSum = 0;
            for (int i = 0; i <= bytes.Length - 1; i++)
            {
                checkSum = checkSum ^ bytes[i];
            }
            return Convert.ToByte(checkSum);
        }

        #endregion

        public static byte[] Criptografar(this byte[] dados, string chave)
        {
            // Obter byte exato
            long blocos = dados.Length / 16;
            // The length is rounded up to a multiple of 16 because ECB without padding needs whole
            // blocks, e.g. 20 bytes become 32, the last 12 set to 255.
            long resto = dados.Length % 16;

            // Adicionar mais um bloco caso a divisão não tenha sido exata
            if (resto > 0)
            {
                // Setting resto to 16 adds exactly one extra block; an exact multiple, including
                // empty input, adds none.
                resto = 16;
            }

            byte[] dadosCriptografar = new byte[(blocos * 16) + resto];
            Array.Copy(dados, dadosCriptografar, dados.Length);

            // Preencher o restante do array com 255
            for (int i = dados.Length; i < dadosCriptografar.Length; i++)
            {
                dadosCriptografar[i] = 255;
            }

            using (Aes aes = Aes.Create())
            {
                // The hex key must decode to 16, 24 or 32 bytes for AES to accept it.
                aes.Key = chave.ToHexByteArray();
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;

                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    using (MemoryStream encryptStream = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write))
                        {
                            cs.Write(dadosCriptografar, 0, dadosCriptografar.Length);
                            // FlushFinalBlock is needed before ToArray, or the last block may not
                            // reach the memory stream.
                            cs.FlushFinalBlock();

                            return encryptStream.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The input must be a whole number of 16-byte blocks, since padding is off.
        /// </summary>
        public static byte[] Descriptografar(this byte[] dados, string chave)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = chave.ToHexByteArray();
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    using (MemoryStream decryptStream = new MemoryStream(dados))
                    {
                        using (CryptoStream cs = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read))
                        {
                            byte[] fromEncrypt = new byte[dados.Length];
                            // Read may return fewer bytes than asked: it is called until the
                            // buffer is full or the stream ends.
                            int lidos = 0, lidosAgora;
                            while (lidos < fromEncrypt.Length && (lidosAgora = cs.Read(fromEncrypt, lidos, fromEncrypt.Length - lidos)) > 0)
                                lidos += lidosAgora;

                            // Remover caracteres adicionados pelo padding
                            int qtdDelete = 0;
                            // Counts trailing 255 bytes, e.g. a 32-byte result from 20 bytes of
                            // data loses 12 and returns to 20.
                            for (int i = fromEncrypt.Length - 1; i >= 0; i--)
                            {
                                if (fromEncrypt[i] != 255)
                                {
                                    break;
                                }
                                qtdDelete++;
                            }

                            if (qtdDelete != 0)
                            {
                                // GetUpperBound(0) is Length − 1, so the new length is Length −
                                // qtdDelete.
                                Array.Resize<byte>(ref fromEncrypt, fromEncrypt.GetUpperBound(0) - qtdDelete + 1);
                            }

                            return fromEncrypt;
                        }
                    }
                }
            }
        }

    }
}
