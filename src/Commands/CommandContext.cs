/*
 * Holds the shared connection that commands use: a TCP client for sending, a channel reader that
 * delivers parsed replies, and a client-tag manager. SendJsonMessage stamps a request with a
 * client tag, serializes it to JSON followed by CRLF, and then reads replies until one carries the
 * same tag. A command's request and its reply are paired by that tag. Replies read along the way
 * that carry another tag are taken off the channel and are not kept.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Models;
using BradeMex.NET.Transport;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    public class CommandContext
    {
        private BelridorTcpClient _client;
        private ClientTagManager _clientTagManager;
        private ChannelReader<LeapBaseMessage> _responses;

        public CommandContext(BelridorTcpClient client, ChannelReader<LeapBaseMessage> responses, ClientTagManager clientTagManager)
        {
            _client = client;
            _responses = responses;
            _clientTagManager = clientTagManager;
        }

        public string ObtainNewClientTag()
        {
            return _clientTagManager.GetNextId();
        }

        public void ReleaseClientTag(string clientTag)
        {
            _clientTagManager.ReleaseId(clientTag);
        }

        public async Task<LeapBaseMessage> SendJsonMessage<T>(T message,
            string? clientTag = null, TimeSpan? timeout = null) where T : LeapBaseMessage
        {
            // A tag passed in by the caller is used as given. Either way, the finally block hands
            // the tag back to the manager on every exit path.
            clientTag ??= _clientTagManager.GetNextId();
            try
            {
                timeout ??= TimeSpan.FromSeconds(10);
                if(_client == null)
                    throw new InvalidOperationException("Client is not set in the command context.");

                message.Header.ClientTag = clientTag;
                string jsonMessage = JsonConvert.SerializeObject(message);
                await _client.SendAsync(jsonMessage + "\r\n");

                using var cts = new CancellationTokenSource(timeout.Value);
                while (!cts.IsCancellationRequested)
                {
                    // Every read in this loop shares one deadline, ten seconds by default; a read
                    // does not get a fresh timeout of its own.
                    var res = await _responses.ReadAsync(cts.Token);
                    if (res.Header.ClientTag == clientTag)
                    {
                        if (res is LeapMessage<ExceptionBody> exceptionMessage)
                            throw new Exception($"Received exception response for client tag {clientTag}: {exceptionMessage.Body.Message}");

                        return res;
                    }
                }

                throw new TimeoutException($"Timeout waiting for response for client tag {clientTag}");
            }
            finally
            {
                _clientTagManager.ReleaseId(clientTag);
            }
        }
    }
}
