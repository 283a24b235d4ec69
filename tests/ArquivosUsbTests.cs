/*
 * Exercises the core device class's USB file work: it builds the in-memory PIN list from a device
 * employee file, removes that list, and writes employee and employer .bin files into a folder.
 * Helpers build a device employee file byte by byte, clear the output folder, and check that a
 * file ends with the SHA-256 of everything before it. Each test first calls Iniciar with
 * configuration entries and then reads the written files back at fixed offsets. The third test
 * depends on the PIN list left by ArquivoRWToArquivoMemPIN being used by a later
 * EnviarFuncionariosUSB call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DraveDex.Core;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class ArquivosUsbTests
    {
        /// <summary>
        /// Deletes the fixed temp folder recursively but does not create it again, so the later
        /// Directory.GetFiles(pasta).Single() can only see the file written during that test.
        /// </summary>
        static string PastaVazia()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "dravedex-usb");
            if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
            return pasta;
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte, so "001234" becomes {0x00, 0x12, 0x34}; the
        /// integer division drops an odd trailing digit.
        /// </summary>
        static byte[] Hex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        /// <summary>
        /// The device's employee file: a 278-byte header, then per employee an 85-byte record
        /// (BCD PIS, code at 72, template count last), its templates and 2 control bytes, and a
        /// 32-byte trailer.
        /// </summary>
        static string ArquivoFuncionariosDoRelogio(params (string pis, int codigo, int digitais)[] funcionarios)
        {
            // The 278-byte header is left as zeros.
            var bytes = new List<byte>(new byte[278]);
            foreach (var (pis, codigo, digitais) in funcionarios)
            {
                var registro = new byte[85];
                // A 12-digit PIS gives 6 BCD bytes at offset 0 of the record.
                Hex(pis).CopyTo(registro, 0);
                // BitConverter writes the four bytes in the machine's byte order, which is
                // little-endian on the usual platforms; the reader must use the same order.
                BitConverter.GetBytes(codigo).CopyTo(registro, 72);
                registro[84] = (byte)digitais;
                bytes.AddRange(registro);
                // Each template takes 803 bytes, plus 2 extra bytes when there is at least one
                // template, followed by 2 control bytes. Two templates give 2 + 1606 + 2 = 1610
                // bytes; none give only the 2 control bytes.
                bytes.AddRange(new byte[(digitais > 0 ? 2 + 803 * digitais : 0) + 2]);
            }
            bytes.AddRange(new byte[32]);
            var arquivo = Path.Combine(Pasta + "/", "funcionarios.bin");
            File.WriteAllBytes(arquivo, bytes.ToArray());
            return arquivo;
        }

        static Funcionario NovoFuncionario(string documento, string nome, string cartao)
            => new Funcionario { Documento = documento, Nome = nome, Cartao = cartao, Senha = 1234, Acao = Funcionario.TipoAcao.Inclusao };

        /// <summary>
        /// Splits off the last 32 bytes and requires them to equal the SHA-256 of all the bytes
        /// before them.
        /// </summary>
        static void AssertSha256NoFim(byte[] arquivo)
        {
            var conteudo = arquivo.Take(arquivo.Length - 32).ToArray();
            Assert.Equal(SHA256.Create().ComputeHash(conteudo), arquivo.Skip(conteudo.Length).ToArray());
        }

        [Fact]
        public void Refazer_memoria_importa_PIS_e_codigo_do_arquivo_do_relogio_e_apagar_remove()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1");
            var rw = new DraveDex.Core.DraveDex();

            // The first employee has 2 templates, so the reader has to skip 1610 bytes to reach
            // the second record.
            rw.ArquivoRWToArquivoMemPIN(ArquivoFuncionariosDoRelogio(("012345678919", 7, 2), ("098765432109", 9, 0)));

            // One "PIS|code" line per employee, in file order, with the PIS in its 12-digit form.
            Assert.Equal(new[] { "012345678919|7", "098765432109|9" }, File.ReadAllLines(ArquivoMemPin));
            rw.RemoverArquivoMemPIN();
            Assert.False(File.Exists(ArquivoMemPin));
        }

        [Fact]
        public void Carga_de_funcionarios_por_USB_grava_o_bin_e_a_memoria_de_codigos()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1");
            var pasta = PastaVazia();

            new DraveDex.Core.DraveDex().EnviarFuncionariosUSB(new[]
            {
                NovoFuncionario("12345678919", "ANA SILVA", "123"),
                NovoFuncionario("10987654321", "BRUNO COSTA", "456"),
            }, pasta);

            var arquivo = Directory.GetFiles(pasta).Single();
            Assert.EndsWith("_F_S206.bin", arquivo);
            var bytes = File.ReadAllBytes(arquivo);
            // Records are 87 bytes long and the first one starts at offset 0, so skipping 87 bytes
            // gives BRUNO, the second employee.
            var registro = bytes.Skip(87).Take(87).ToArray();
            // The 11-digit document is zero-padded to 12 digits and packed into 6 BCD bytes:
            // "10987654321" becomes 01 09 87 65 43 21.
            Assert.Equal(Hex("010987654321"), registro.Take(6));
            Assert.Equal("BRUNO COSTA", Encoding.ASCII.GetString(registro, 6, 53).TrimEnd('\0'));
            // Senha 1234, padded to "001234", is stored as 3 BCD bytes at offset 59.
            Assert.Equal(Hex("001234"), registro.Skip(59).Take(3));
            // The code at offset 72 is 2 because codes are assigned in the order employees are
            // sent.
            Assert.Equal(2, BitConverter.ToInt32(registro, 72));
            Assert.Equal(456, BitConverter.ToInt32(registro, 76));
            // Byte 83 is the XOR of bytes 0 to 82.
            Assert.Equal(registro.Take(83).Aggregate((a, b) => (byte)(a ^ b)), registro[83]);
            // Bytes 85 and 86 are CR and LF.
            Assert.Equal(new byte[] { 13, 10 }, registro.Skip(85));
            AssertSha256NoFim(bytes);
            // Sending also writes the PIN list, with the codes 1 and 2 assigned to the new
            // employees.
            Assert.Equal(new[] { "012345678919|1", "010987654321|2" }, File.ReadAllLines(ArquivoMemPin));
        }

        [Fact]
        public void Carga_por_USB_depois_de_refazer_a_memoria_mantem_o_codigo_do_relogio()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1");
            var rw = new DraveDex.Core.DraveDex();
            // The file's last employee does not have the highest code.
            rw.ArquivoRWToArquivoMemPIN(ArquivoFuncionariosDoRelogio(("012345678919", 7, 0), ("098765432109", 9, 0), ("055555555555", 8, 0)));
            // After the rebuild, the list holds codes 7, 9 and 8, in that order.
            var pasta = PastaVazia();

            rw.EnviarFuncionariosUSB(new[] { NovoFuncionario("12345678919", "ANA SILVA", "123"), NovoFuncionario("11111111111", "CARLA DIAS", "789") }, pasta);

            var bytes = File.ReadAllBytes(Directory.GetFiles(pasta).Single());
            // ANA is already in the list, so she keeps code 7 from the device file.
            Assert.Equal(7, BitConverter.ToInt32(bytes, 72));
            // CARLA is new and gets 10, which is the highest known code (9) plus one. The last
            // code in the file (8) plus one would have given 9.
            Assert.Equal(10, BitConverter.ToInt32(bytes, 87 + 72));
        }

        [Fact]
        public void Empregador_por_USB_grava_o_bin_com_CPF_identificador_checksum_e_SHA256()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1");
            var pasta = PastaVazia();

            new DraveDex.Core.DraveDex().EnviarEmpregadorUSB(new Empregador
            {
                Tipo = Empregador.TipoIdentificador.Cnpj, Identificador = "12345678000195", Cei = "0", RazaoSocial = "EMPRESA LTDA", Local = "RUA A, 1"
            }, pasta);

            var arquivo = Directory.GetFiles(pasta).Single();
            // Employer files end with _E_S310.bin, while employee files end with _F_S206.bin.
            Assert.EndsWith("_E_S310.bin", arquivo);
            var bytes = File.ReadAllBytes(arquivo);
            // The first 15 bytes hold a 6-byte BCD field, a type byte of 01 for Cnpj, and the
            // 14-digit CNPJ in 8 BCD bytes, with the last byte padded as 00.
            Assert.Equal(Hex("123456789090" + "01" + "1234567800019500"), bytes.Take(15));
            // The company name takes 151 zero-padded ASCII bytes starting at offset 23, and the
            // address takes 101 bytes starting at offset 174.
            Assert.Equal("EMPRESA LTDA", Encoding.ASCII.GetString(bytes, 23, 151).TrimEnd('\0'));
            Assert.Equal("RUA A, 1", Encoding.ASCII.GetString(bytes, 174, 101).TrimEnd('\0'));
            // Byte 275 is the XOR of bytes 0 to 274, and the SHA-256 follows it.
            Assert.Equal(bytes.Take(275).Aggregate((a, b) => (byte)(a ^ b)), bytes[275]);
            AssertSha256NoFim(bytes);
        }
    }
}
