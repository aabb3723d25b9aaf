using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;

namespace PhoneBar.Model
{
    public class Agent : IEquatable<Agent>
    {
        /// <summary>
        /// Identificador único do agente.
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Id do agente que é utilizado pelo SipPhone.
        /// </summary>
        public int accountcode { get; set; }

        /// <summary>
        /// Nome do agente.
        /// </summary>
        public string name { get; set; }

        public string email { get; set; }

        /// <summary>
        /// Estado do agente no asterisk: AVAILABLE, UNKNOWN, UNAVAILABLE, OFFLINE, RINGING, INUSE, BUSY, RINGINUSE, ONHOLD.
        /// </summary>
        public string state { get; set; }

        public long stateTime { get; set; }

        public string status { get; set; }

        public string address { get; set; }

        /// <summary>
        /// Estado do agente no asterisk enumerado.
        /// </summary>
        public AsteriskStatusEnum AsteriskState
        {
            get
            {
                // The state is upper-cased before parsing, so "inuse" maps to INUSE. A name
                // outside the enum makes Enum.Parse throw, and a null state throws before parsing.
                return (AsteriskStatusEnum)Enum.Parse(typeof(AsteriskStatusEnum), state.ToUpper());
            }
        }

        /// <summary>
        /// Compara os objetos de Agentes para verifica se são iguais.
        /// </summary>
        public bool Equals(Agent other)
        {
            // Agents are equal by id alone; the other fields are ignored. The argument must not be
            // null.
            return this.id == other.id;
        }
    }
}
