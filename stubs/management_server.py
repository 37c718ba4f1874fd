#!/usr/bin/env python3
"""Plain stand-in for the remote management server that the management-client service (003) reaches
through the communication application. It listens on 127.0.0.1 (port from the first argument,
default 8765), takes the base64 request body that RequestBuilder writes (root DeviceRequest with
Operation, DeviceId and SerialNumber) and answers a base64 DeviceResponse that
RequestBuilder.ParseResponse reads. Every value is computed from the request; nothing is kept: the
diagnostics parts of a devdia request are printed, one line a part."""
import base64, datetime, hashlib, json, sys, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def answer(body):
    request = ET.fromstring(base64.b64decode(body).decode('utf-8'))
    operation, device, serial = (request.get(k, '') for k in ('Operation', 'DeviceId', 'SerialNumber'))
    def digest(kind):
        return hashlib.sha256(('%s|%s|%s|%s' % (kind, operation, device, serial)).encode()).hexdigest()[:32]
    now = datetime.datetime.now()
    reply = {'Operation': operation, 'ErrorCode': '0', 'ErrorMessage': 'Success', 'DeviceId': device}
    if operation in ('devreg', 'devrot'):
        reply.update(PublicKey=digest('key'), ExpiryDate=(now + datetime.timedelta(days=365)).strftime('%Y-%m-%d'))
    elif operation == 'devupdate':
        reply.update(TimeSync='1', ExpiryDate=(now + datetime.timedelta(days=365)).strftime('%Y-%m-%d'),
                     CreateDate=now.strftime('%Y-%m-%d'), PublicKey=digest('key'), IDName='Serial', IDValue=serial,
                     LockingType='0', LockingKey=digest('lock'), ProKey=digest('pro'), PreProKey=digest('prepro'),
                     StagingKey=digest('staging'), TimeOut='30', KeyPolicy='1', CustName='Customer ' + device,
                     ResultCode='0')
    elif operation == 'devdia':
        for part in request.iter():
            if part.tag in ('Diagnostics', 'DiagnosticLog'):
                print(operation, device, part.tag + ':', json.dumps(part.text), flush=True)
    elif operation != 'KeyAccess':
        reply.update(ErrorCode='-1', ErrorMessage='Unknown operation')
    return base64.b64encode(ET.tostring(ET.Element('DeviceResponse', reply))).decode()


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        try:
            data = answer(self.rfile.read(int(self.headers.get('Content-Length', 0)))).encode()
            self.send_response(200)
        except Exception as error:
            data = str(error).encode()
            self.send_response(400)
        self.send_header('Content-Type', 'text/plain')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Handler).serve_forever()
