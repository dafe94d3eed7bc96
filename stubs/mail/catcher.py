# Stands in for the SMTP server: accepts every message on the given address and appends it to a file.
import sys, time
from aiosmtpd.controller import Controller


class Append:
    async def handle_DATA(self, server, session, envelope):
        with open(sys.argv[3], "a", encoding="utf-8") as f:
            f.write("---------- MESSAGE FOLLOWS ----------\nX-MailFrom: %s\nX-RcptTo: %s\n%s\n"
                    % (envelope.mail_from, ", ".join(envelope.rcpt_tos), envelope.content.decode("utf-8", "replace")))
        return "250 Message accepted"


Controller(Append(), hostname=sys.argv[1], port=int(sys.argv[2])).start()
while True:
    time.sleep(3600)
