/*
 * Models a command packet and serializes it to 23 bytes: start byte, address, command, parameter,
 * size, CPF, flag, a checksum of the preceding 21 bytes, and END. IsValid accepts a reply only
 * when its command matches and its flag is SUCESSO. The nested enums give the byte codes for
 * commands, frame origins, reply flags, templates, and employer and employee operations.
 */
using System;
using System.Linq;

namespace DraveDex.Core
{
    public class GartaRoPackage
    {
        /// <summary>
        /// 1 start + 4 address + 1 command + 4 parameter + 4 size + 6 CPF + 1 flag = 21 bytes
        /// precede the checksum.
        /// </summary>
        private const int POSICAO_BCC = 21;
        private const byte END = 0x40;

        #region Construtor

        public GartaRoPackage()
        {
            this.Start = (byte)Origens.START_COMPUTADOR;
            this.End = GartaRoPackage.END;
        }

        #endregion


        #region Propriedades

        public int Endereco { get; set; }

        public int Parametro { get; set; }

        public int Tamanho { get; set; }

        public long Cpf { get; set; }

        public byte Comando { get; set; }

        public byte Start { get; set; }

        public byte Flag { get; set; }

        public byte Bcc { get; set; }

        public byte End { get; set; }

        public byte CheckSum
        {
            get
            {
                // Rebuilds the whole array on every read and returns the freshly computed
                // checksum; the Bcc property is never used by ToByteArray.
                return this.ToByteArray()[POSICAO_BCC];
            }
        }

        #endregion

        public byte[] ToByteArray()
        {

            // The integer fields are reversed, so on a little-endian host the most significant
            // byte goes first: Parametro 0x01020304 becomes 01 02 03 04. Cpf keeps only its low
            // six bytes and is not reversed.
            var value = new[] { Start }
                .Concat(BitConverter.GetBytes(Endereco).Take(4).Reverse())
                .Concat(new[] { Comando })
                .Concat(BitConverter.GetBytes(Parametro).Reverse())
                .Concat(BitConverter.GetBytes(Tamanho).Reverse())
                .Concat(BitConverter.GetBytes(Cpf).Take(6).ToArray())
                .Concat(new[] { Flag });

            // ToArray takes the 21 header bytes at this point, so the checksum is computed before
            // the checksum and End bytes are appended.
            value = value.Concat(new[] { value.ToArray().CheckSum(), this.End });

            return value.ToArray();
        }

        #region Metodos

        public bool IsValid(Comandos comando)
        {
            // Only Comando and Flag are checked; Start, End and the checksum are not examined
            // here.
            return (this.Comando == (byte)comando) && (this.Flag == (byte)Flags.SUCESSO);
        }

        #endregion

        #region Extra

        public enum Comandos : byte
        {
            GENERICO = 0x00,

            ENVIAR_DATA_HORA = 0x91,

            ENVIAR_HORARIO_VERAO = 0x93,

            ENVIAR_EMPREGADOR = 0xBC,

            ENVIAR_FUNCIONARIO = 0xBE,

            ENVIAR_DIGITAIS = 0xBF,

            RECEBER_HORARIO_VERAO = 0x94,

            RECEBER_EMPREGADOR = 0xAB,

            RECEBER_MARCACOES = 0xF0,

            RECEBER_FUNCIONARIO = 0xBD,

            RECEBER_QUANTIDADE_PAPEL = 0xB0,

            RECEBER_QUANTIDADE_POUCO_PAPEL = 0xB2,

            RECEBER_DIGITAIS = 0xAD,
        }


        public enum Origens : byte
        {
            START_COMPUTADOR = 0x0a,

            START_DISPOSITIVO = 0x3D
        }

        public enum Flags : byte
        {
            ERRO_BCC = 0x01,

            SUCESSO = 0x54,

            DADOS_OK = 0x45,

            ERRO_EXECUCAO = 0x06,

            HORA_INVALIDA = 0x02,

            ERRO_DADOS = 0x96,

            IDENTIFICADOR_RECUSADO = 0x11,

            CODIGO_RECUSADO = 0x12,

            ESPACO_INSUFICIENTE = 0x13,

            IDENTIFICADOR_INCONSISTENTE = 0x10,

            PIS_NAO_ENCONTRADO = 0x08,

            NUMERO_DEDO_INVALIDO = 0x07,

            UNICA_TEMPLATE_USUARIO = 0x07,

            TODAS_TEMPLATE_USUARIO = 0x06
        }

        public enum TemplatePadrao : byte
        {
            TEMPLATE_1 = 0x01,

            TEMPLATE_2 = 0x20,

            TEMPLATE_3 = 0x03
        }

        public enum OperacaoEmpregador : byte
        {
            ADICIONAR = 0x80,

            SUBSTITUIR = 0x77,

            ADICIONAR_OU_SUBSTITUIR = 0x57
        }

        public enum OperacaoFuncionario : byte
        {
            ADICIONAR = 0x80,

            SUBSTITUIR = 0x77,

            ADICIONAR_OU_SUBSTITUIR = 0x57,

            EXCLUIR = 0x78
        }


        #endregion
    }
}
