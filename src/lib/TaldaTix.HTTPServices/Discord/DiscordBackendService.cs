using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTPServices.Discord
{
    /// <summary>
    /// Client service for accessing Discord channel messages via the backend API
    /// </summary>
    public class DiscordBackendService : IDisposable
    {
        private bool disposed = false;

        public DiscordBackendService()
        {

        }

        /// <summary>
        /// Gets the list of available Discord channels
        /// </summary>
        /// <returns>List of Discord channel information</returns>
        public async Task<List<DiscordChannelInfo>> GetChannelsAsync()
        {
            try
            {

                var request = new RestRequest("api/discord/channels", Method.Get);

                var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

                if (response.StatusCode == HttpStatusCode.OK && !string.IsNullOrEmpty(response.Content))
                {
                    var channels = JsonSerializer.Deserialize<List<DiscordChannelInfo>>(response.Content, GetJsonOptions());
                    return channels ?? new List<DiscordChannelInfo>();
                }

                return new List<DiscordChannelInfo>();
            }
            catch (Exception)
            {
                return new List<DiscordChannelInfo>();
            }
        }

        /// <summary>
        /// Gets messages from a specific Discord channel
        /// </summary>
        /// <param name="channelName">Name of the Discord channel</param>
        /// <param name="limit">Maximum number of messages to retrieve (default: 50)</param>
        /// <returns>List of Discord messages</returns>
        public async Task<List<DiscordMessage>> GetChannelMessagesAsync(string channelName, int limit = 50)
        {
            try
            {

                var request = new RestRequest($"api/discord/channels/{channelName}", Method.Get);
                request.AddQueryParameter("limit", limit.ToString());

                var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

                if (response.StatusCode == HttpStatusCode.OK && !string.IsNullOrEmpty(response.Content))
                {
                    var messages = JsonSerializer.Deserialize<List<DiscordMessage>>(response.Content, GetJsonOptions());
                    if (messages != null)
                    {
                        // Reverse the list so oldest messages come first (for chronological display)
                        messages.Reverse();
                        return messages;
                    }
                }

                return new List<DiscordMessage>();
            }
            catch (Exception)
            {
                return new List<DiscordMessage>();
            }
        }

        /// <summary>
        /// Sends a message to a Discord channel
        /// </summary>
        /// <param name="channelName">Name of the Discord channel</param>
        /// <param name="message">Message content to send</param>
        /// <returns>True if message was sent successfully</returns>
        public async Task<bool> SendMessageAsync(string channelName, string message)
        {
            try
            {

                var request = new RestRequest("api/discord/channels/send", Method.Post);
                request.AddJsonBody(new
                {
                    channel = channelName,
                    message = message
                });

                var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

                return response.IsSuccessful;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends an image to a Discord channel
        /// </summary>
        /// <param name="channelName">Name of the Discord channel</param>
        /// <param name="imageData">Image data as byte array</param>
        /// <param name="fileName">Name of the image file (e.g., "image.png")</param>
        /// <param name="message">Optional message text to accompany the image</param>
        /// <returns>True if image was sent successfully</returns>
        public async Task<bool> SendImageAsync(string channelName, byte[] imageData, string fileName, string message = null)
        {
            try
            {

                var request = new RestRequest("api/discord/channels/send/image", Method.Post);
                request.AddJsonBody(new
                {
                    channel = channelName,
                    image_base64 = Convert.ToBase64String(imageData),
                    filename = fileName,
                    message = message ?? ""
                });

                var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

                return response.IsSuccessful;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends an image from a file path to a Discord channel
        /// </summary>
        /// <param name="channelName">Name of the Discord channel</param>
        /// <param name="filePath">Full path to the image file</param>
        /// <param name="message">Optional message text to accompany the image</param>
        /// <returns>True if image was sent successfully</returns>
        public async Task<bool> SendImageFromFileAsync(string channelName, string filePath, string message = null)
        {
            try
            {

                var imageData = System.IO.File.ReadAllBytes(filePath);
                var fileName = System.IO.Path.GetFileName(filePath);

                return await SendImageAsync(channelName, imageData, fileName, message);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets JSON serialization options for deserialization
        /// </summary>
        /// <returns>JsonSerializerOptions configured for the expected response format</returns>
        private JsonSerializerOptions GetJsonOptions()
        {
            return new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };
        }

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the service as disposed.
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }

    /// <summary>
    /// Represents basic information about a Discord channel
    /// </summary>
    public class DiscordChannelInfo
    {
        /// <summary>
        /// Name of the Discord channel
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// ID of the Discord channel
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }
    }
}
