/*
 * Holds an SMTP client together with a count of failed login attempts, and closes the client on
 * disposal.
 */
using Limilabs.Client.SMTP;
using System;

namespace TormeRa.Mail {
  public class SmtpContainer : IDisposable {
        public string Host { get; set; }
        private Smtp _smtp { get; set; }

        /// <summary>
        /// Assigning a connected client resets the count to 0. Any other assignment adds one, so
        /// three unconnected assignments give 3 and trip LoginAttemptsExceeded.
        /// </summary>
        public Smtp SMTP { get { return _smtp; } set { _smtp = value; LoginAttempts = IsConnected ? 0 : LoginAttempts + 1; } }

        public bool IsConnected { get { return _smtp?.Connected ?? false; } }

        public int LoginAttempts { get; set; }

        public bool LoginAttemptsExceeded => LoginAttempts > 2;

        public void Dispose() {
            // Close and Dispose run only while connected.
            if(IsConnected) {
                this.SMTP.Close();
                this.SMTP.Dispose();
            }
        }
    }
}
