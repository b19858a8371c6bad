/*
 * Logs in to the processor with a username and password, sending the login message through the
 * CommandContext. The reply must be a login-update body whose status passes IsSuccessStatusCode.
 * Any other reply type, or a failing status, ends in an Exception, so a call that completes
 * without throwing has received a successful login reply.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to log in to a LEAP processor.
    /// </summary>
    public class LoginCommand : ICommand
    {
        public LoginCommand(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Password { get; set; }
        public string Username { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var response = await context.SendJsonMessage(
                ProtocolUtil.BuildLoginMessage(Username, Password));

            if (response is not LeapMessage<LoginUpdateBody> loginResponseBody)
            {
                if(response is LeapMessage<ExceptionBody> exceptionBody)
                    throw new Exception("Login failed with exception: " + exceptionBody.Body.Message);
                throw new Exception("Invalid response to login command");
            }

            if (!loginResponseBody.IsSuccessStatusCode())
                throw new Exception("Login failed with status code: " + loginResponseBody.Header.StatusCode);
        }
    }
}
