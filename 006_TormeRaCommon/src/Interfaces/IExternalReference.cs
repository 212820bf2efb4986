/*
 * Objects exposing a read-write Guid identifier named ExternalId.
 */
using System;

namespace TormeRa.Common.Interfaces
{
    public interface IExternalReference
    {
        Guid ExternalId { get; set; }
    }
}
