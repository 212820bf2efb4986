/*
 * Links an assembly to an account holder by that holder's Guid alone. It has an XPO association to
 * Assemblea, two constructors, and no validator or other logic.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using System;
using System.Numerics;
using DevExpress.Xpo;

namespace TormeRa.Model.Assemblee
{
    public class ConvocazioneIntestatario: Entity<Guid>
    {
        private Assemblea _assemblea;
        [DisplayName("Assemblea")]
        [Association("Assemblea-ConvocazioneIntestatario")]
        public Assemblea Assemblea
        {
            get
            {
                return this._assemblea;
            }
            set
            {
                SetPropertyValue<Assemblea>("Assemblea", ref this._assemblea, value);
            }
        }

        /// <summary>
        /// IdIntestatario is a plain Guid with no association or navigation property, so finding
        /// the holder means looking it up by this value, and nothing here checks that it exists.
        /// </summary>
        private Guid _idIntestatario;
        [System.ComponentModel.DisplayName("IdIntestatario")]
        public Guid IdIntestatario
        {
            get
            {
                return this._idIntestatario;
            }
            set
            {
                SetPropertyValue("IdIntestatario", ref this._idIntestatario, value);
            }
        }

        public ConvocazioneIntestatario()
            : base()
        {
        }
        public ConvocazioneIntestatario(Session session) : base(session)
        {
        }
       
    }
}
