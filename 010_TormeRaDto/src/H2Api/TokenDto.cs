/*
 * Token reply whose success flag and expiry are nullable, so either may be absent.
 */
using System;

namespace TormeRa.Dto.H2Api
{
    public class TokenDto
    {
        public bool? success { get; set; }
        public string token { get; set; }
        public DateTime? expires_at { get; set; }
    }
}
