/*
 * Holds only a condominium's name, as a plain object with no persistence.
 */
using System;

namespace TormeRa.Model.Condomini.DTO
{
    public class CondominioDTO
    {
        public String Denominazione { get;set; }
    }
}
