#!/usr/bin/env bash
# Sourced by tests/run.sh (and .ci/run): starts the local stand-ins the tests talk to, adds their PIDs to the
# caller's `pids` array (run.sh stops them on exit), waits until they listen, exports TORMERA_SERVERS.
#   company API + Mobypay :5101, proxy :5102, Graph https://localhost:5443 (+ its token endpoint),
#   Multidialogo :5104, Freshdesk :5105  (stubs/Servers, mono TormeRa.Servers.exe)
#   SMTP :2525 (python3-aiosmtpd, maildir $SRV/mail), FTP :2121 (python3-pyftpdlib, ftpuser/ftppass),
#   DNS :5353 (dnsmasq: MX for studio.example), Azure Blob :10000 (azurite from npm, /opt/azurite).
# The tests' appSettings (tests/TormeRa.Tests/App.config) point at these ports.
export TORMERA_SERVERS=${TORMERA_SERVERS:-/tmp/tormera-servers}
SRV=$TORMERA_SERVERS
rm -rf "$SRV/outbox" "$SRV/mail" "$SRV/ftp" "$SRV/blob"
mkdir -p "$SRV"/outbox "$SRV"/invoices "$SRV"/mail/{cur,new,tmp} "$SRV"/ftp "$SRV"/blob

# HTTPS for the Graph stand-in: Mono's HttpListener takes ~/.config/.mono/httplistener/PORT.cer/.pvk; the same
# certificate is added to Mono's trust store so MSAL and the Graph client accept https://localhost:5443.
GRAPH_PORT=5443
CERTDIR=$HOME/.config/.mono/httplistener; mkdir -p "$CERTDIR"
if [ ! -f "$CERTDIR/$GRAPH_PORT.pvk" ] || [ ! -f "$SRV/cert.pem" ] || \
   ! cmp -s <(openssl x509 -in "$SRV/cert.pem" -outform DER 2>/dev/null) "$CERTDIR/$GRAPH_PORT.cer"; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout "$SRV/key.pem" -out "$SRV/cert.pem" -days 3650 \
    -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" 2>/dev/null
  openssl x509 -in "$SRV/cert.pem" -outform DER -out "$CERTDIR/$GRAPH_PORT.cer"
  openssl rsa -in "$SRV/key.pem" -outform PVK -pvk-none -out "$CERTDIR/$GRAPH_PORT.pvk" 2>/dev/null
fi
cert-sync --user "$SRV/cert.pem" >/dev/null

dotnet build stubs/Servers/Servers.csproj -nologo -v q -clp:ErrorsOnly >/dev/null || echo "servers.sh: stubs/Servers did not build" >&2
mono stubs/Servers/bin/Debug/TormeRa.Servers.exe api=5101 proxy=5102 graph=https:$GRAPH_PORT multidialogo=5104 freshdesk=5105 \
  outbox="$SRV/outbox" invoices="$SRV/invoices" user=suite key=suite-key proxytoken=proxy-token \
  graphclient=graph-client graphsecret=graph-secret mduser=md-user fdkey=fd-key > "$SRV/servers.log" 2>&1 &
pids+=($!)
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$SRV/mail" > "$SRV/smtp.log" 2>&1 &
pids+=($!)
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -u ftpuser -P ftppass -d "$SRV/ftp" -w > "$SRV/ftp.log" 2>&1 &
pids+=($!)
dnsmasq --no-daemon --conf-file=/dev/null --pid-file="$SRV/dnsmasq.pid" --port=5353 --listen-address=127.0.0.1 --bind-interfaces \
  --no-resolv --no-hosts --local=/example/ --mx-host=studio.example,mail.studio.example,10 > "$SRV/dns.log" 2>&1 &
pids+=($!)
AZURITE=/opt/azurite/node_modules/.bin/azurite-blob
[ -x "$AZURITE" ] || npm install --prefix /opt/azurite --no-audit --no-fund azurite@3.35.0 >/dev/null 2>&1
"$AZURITE" --blobHost 127.0.0.1 --blobPort 10000 --location "$SRV/blob" --skipApiVersionCheck --loose --silent > "$SRV/azurite.log" 2>&1 &
pids+=($!)

for port in 5101 5102 $GRAPH_PORT 5104 5105 2525 2121 10000; do
  for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done

# SFTP :2222 for 011 DrarotorFtpDownloader (Debian openssh-server): user drarotor/drarotor-pw, files served from $SRV/sftp.
# The host key is a fixed test key (tests/TormeRa.Tests/ImportExport/sftp_host_ed25519_key, listening on 127.0.0.1 only), so
# its fingerprint can sit in App.config (DrarotorFtpHostKey); it is copied into $SRV because sshd wants it private (0600).
id drarotor >/dev/null 2>&1 || useradd -M -d /nonexistent -s /bin/sh drarotor
echo drarotor:drarotor-pw | chpasswd
install -m 600 tests/TormeRa.Tests/ImportExport/sftp_host_ed25519_key "$SRV/sftp_host_key"
mkdir -p /run/sshd "$SRV"/sftp
/usr/sbin/sshd -D -e -f /dev/null -p 2222 -o ListenAddress=127.0.0.1 -h "$SRV/sftp_host_key" -o PidFile="$SRV/sshd.pid" \
  -o PasswordAuthentication=yes -o "Subsystem sftp internal-sftp -d $SRV/sftp" > "$SRV/sshd.log" 2>&1 &
pids+=($!)
for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/2222) 2>/dev/null && break; sleep 0.2; done
