/*
 * Builds WCF clients for the VisuNetCC4 service from metadata fetched over its mex endpoint, and
 * hosts a UDP announcement listener. A typical path is GetMetadataFromHostAsync, then
 * CreateChannelFactory or CreateDuplexChannelFactory. These pick the matching endpoint through
 * GetEndpointsFromMetadata and GetEndpointForServiceInterface. Each call then tunes credentials,
 * timeouts and reader quotas before it creates a channel. The Using methods run a caller action on
 * a channel and abort or close it on failure, and the maintenance and upload variants also close
 * it after success. The announcement host is static shared state, started and stopped by the
 * paired methods.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Exceptions;
using VisuNetCC4.Infrastructure.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetCC4.Models;

namespace VisuNetCC4.ServiceClient
{
    public static class VisuNetCCClient
    {
        /// <summary>
        /// StartAnnouncementService hosts this same instance each time, so event handlers attached
        /// to it stay attached across a stop and restart.
        /// </summary>
        public static AnnouncementService AnnouncementService { get; } = new AnnouncementService();

        /// <summary>
        /// Null while no announcement host is running; Start and Stop use it as the running flag.
        /// </summary>
        static ServiceHost announcementServiceHost;


        public static Uri GetServiceAddress(string hostname, int port = 8023)
        {
            return string.IsNullOrEmpty(hostname)
                ? null
                : new Uri($"net.tcp://{hostname}:{port}/VisuNetCC4Service");
        }

        /// <summary>
        /// Sends a UDP multicast probe for the contract type and blocks until the find duration
        /// ends; returns null, not an empty array, when nothing answers.
        /// </summary>
        public static EndpointAddress[] FindServices(Type interfaceType)
        {
            using (var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint()))
            {
                var result = discoveryClient.Find(new FindCriteria(interfaceType));

                return result.Endpoints.Count > 0
                    ? result.Endpoints.Select(x => x.Address).ToArray()
                    : null;
            }
        }

        /// <summary>
        /// Uses the endpoint chosen and tuned by GetEndpointForServiceInterface, and checks the
        /// service certificate with CertificateValidationService from the IoC container instead of
        /// default chain validation.
        /// </summary>
        public static ChannelFactory<T> CreateChannelFactory<T>(MetadataSet metadata)
        {
            var serviceEndpoint = GetEndpointForServiceInterface(GetEndpointsFromMetadata(metadata), typeof(T));

            return new ChannelFactory<T>(binding: serviceEndpoint.Binding,
                remoteAddress: serviceEndpoint.Address)
            {
                Credentials =
                {
                    ServiceCertificate =
                    {
                        Authentication =
                        {
                            CustomCertificateValidator = IoC.Instance.Get<CertificateValidationService>(),
                            CertificateValidationMode = X509CertificateValidationMode.Custom
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Same as CreateChannelFactory but duplex: the InstanceContext supplies the object that
        /// receives the service's callbacks.
        /// </summary>
        public static DuplexChannelFactory<T> CreateDuplexChannelFactory<T>(InstanceContext context, MetadataSet metadata)
        {
            var serviceEndpoint = GetEndpointForServiceInterface(GetEndpointsFromMetadata(metadata), typeof(T));

            return new DuplexChannelFactory<T>(callbackInstance: context, binding: serviceEndpoint.Binding,
                remoteAddress: serviceEndpoint.Address)
            {
                Credentials =
                {
                    ServiceCertificate =
                    {
                        Authentication =
                        {
                            CustomCertificateValidator = IoC.Instance.Get<CertificateValidationService>(),
                            CertificateValidationMode = X509CertificateValidationMode.Custom
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Task.Run moves the setup and request off the caller's thread; every failure is logged
        /// and turned into a null result instead of a faulted task.
        /// </summary>
        public static Task<MetadataSet> GetMetadataFromHostAsync(string hostName, int port)
        {
            return Task.Run(async () =>
            {
                try
                {
                    var mexAddress = new EndpointAddress(GetServiceAddress(hostName, port).Append("mex"));

                    // The metadata request itself runs without transport security, accepts replies
                    // up to 10,000,000 bytes and stops sending after 30 seconds.
                    var mexClient = new MetadataExchangeClient(new NetTcpBinding(SecurityMode.None)
                    {
                        MaxReceivedMessageSize = 10000000,
                        SendTimeout = new TimeSpan(hours: 0, minutes: 0, seconds: 30)
                    });

                    return await mexClient.GetMetadataAsync(mexAddress);
                }
                catch (Exception ex)
                {
                    Log.Error(typeof(VisuNetCCClient), "Exception in GetMetadataFromHostAsync", ex);
                    // CreateServiceClient turns this null into a MetadataNotFoundException.
                    return null;
                }
            });
        }

        public static ServiceEndpointCollection GetEndpointsFromMetadata(MetadataSet metadataSet)
        {
            // Convert metadata to Endpoints       
            var importer = new WsdlImporter(metadataSet);

            // Each imported endpoint carries the binding, address and contract described by the
            // service's WSDL.
            return importer.ImportAllEndpoints();
        }

        /// <summary>
        /// Matches on contract name and namespace because imported contracts are rebuilt from WSDL
        /// and share no CLR type with interfaceType.
        /// </summary>
        public static bool IsInterfaceSupported(ServiceEndpointCollection metadataEndpoints, Type interfaceType)
        {
            var contractDescription = ContractDescription.GetContract(interfaceType);

            return metadataEndpoints.Any(ep =>
                ep.Contract.Namespace == contractDescription.Namespace &&
                ep.Contract.Name == contractDescription.Name);
        }

        public static ServiceEndpoint GetEndpointForServiceInterface(ServiceEndpointCollection metadataEndpoints,
            Type interfaceType)
        {
            // Search endpoint from service contract interface namespace and Name  
            var contractDescription = ContractDescription.GetContract(interfaceType);

            // Takes the first endpoint whose contract name and namespace match; First throws
            // InvalidOperationException when none match.
            var serviceEndpoint = metadataEndpoints.First(ep =>
                ep.Contract.Namespace == contractDescription.Namespace &&
                ep.Contract.Name == contractDescription.Name);

            if (serviceEndpoint != null)
            {
                // Only buffered TCP bindings are rebuilt below; other bindings keep their imported
                // form and receive only the timeouts.
                if (serviceEndpoint.Binding is NetTcpBinding netTcpBinding &&
                    netTcpBinding.TransferMode == TransferMode.Buffered)
                {
                    // Limits are raised on the NetTcpBinding first so the custom binding built
                    // from it inherits them.
                    netTcpBinding.MaxReceivedMessageSize = 10000000;
                    netTcpBinding.MaxBufferSize = 10000000;
                    netTcpBinding.ReaderQuotas.MaxArrayLength = 10000000;

                    // Converting to a CustomBinding exposes the security binding elements, whose
                    // clock skew the NetTcpBinding does not let callers set.
                    var customBinding = new CustomBinding(serviceEndpoint.Binding);

                    var symmetricSecurity = customBinding.Elements.Find<SymmetricSecurityBindingElement>();
                    // Client and service clocks may differ by up to 12 days before message
                    // timestamps are rejected. The same limit goes on the outer symmetric element
                    // and on the bootstrap element in its token.
                    symmetricSecurity.LocalClientSettings.MaxClockSkew = TimeSpan.FromDays(12);
                    symmetricSecurity.LocalServiceSettings.MaxClockSkew = TimeSpan.FromDays(12);

                    // The cast requires the protection token to be a secure conversation token.
                    var securityBindingElement = ((SecureConversationSecurityTokenParameters) symmetricSecurity.ProtectionTokenParameters)
                        .BootstrapSecurityBindingElement;
                    securityBindingElement.LocalClientSettings.MaxClockSkew = TimeSpan.FromDays(12);
                    securityBindingElement.LocalServiceSettings.MaxClockSkew = TimeSpan.FromDays(12);


                    // From here on the endpoint reports a CustomBinding, which is why callers test
                    // for both NetTcpBinding and CustomBinding.
                    serviceEndpoint.Binding = customBinding;
                }

                // SendTimeout defaults to five minutes here, and CreateServiceClient and
                // UsingFileUploadServiceClient replace it; open and close timeouts come from the
                // settings in seconds.
                serviceEndpoint.Binding.SendTimeout = TimeSpan.FromMinutes(5);
                serviceEndpoint.Binding.OpenTimeout = TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.OpenCloseTimeout);
                serviceEndpoint.Binding.CloseTimeout = TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.OpenCloseTimeout);
            }

            return serviceEndpoint;
        }

        /// <summary>
        /// Calling again while the host is running does nothing.
        /// </summary>
        public static void StartAnnouncementService()
        {
            // Already running?
            if (null != announcementServiceHost) return;

            // Create the ServiceHost for the announcement service.
            announcementServiceHost = new ServiceHost(AnnouncementService);

            // Add the UDP announcement endpoint and open the ServiceHost.
            announcementServiceHost.AddServiceEndpoint(new UdpAnnouncementEndpoint());

            // Open starts listening for UDP hello and bye announcements, which AnnouncementService
            // reports through its events.
            announcementServiceHost.Open();
        }

        public static void StopAnnouncementService()
        {
            // So close the ServiceHost.
            if (announcementServiceHost == null) return;

            announcementServiceHost.Close();
            ((IDisposable) announcementServiceHost).Dispose();
            // Resetting to null lets StartAnnouncementService create a new host, because a closed
            // ServiceHost cannot be reopened.
            announcementServiceHost = null;
        }

        /// <summary>
        /// Returns an unopened channel that the caller owns and must close or abort. The
        /// credentials are the constant user name Administrator and the given password hash.
        /// </summary>
        public static async Task<ILanroLin4ServiceClient> CreateServiceClient(string hostName, int port, string passwordHash)
        {
            var metadata = await GetMetadataFromHostAsync(hostName, port);

            if (metadata is null) throw new MetadataNotFoundException(hostName);

            var channelFactory = CreateChannelFactory<ILanroLin4ServiceClient>(metadata);

            channelFactory.Credentials.UserName.UserName = "Administrator";
            channelFactory.Credentials.UserName.Password = passwordHash;

            // Replaces the five-minute default with the configured connection timeout in seconds.
            channelFactory.Endpoint.Binding.SendTimeout =
                TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.ConnectionTimeout);

            // A NetTcpBinding is still present only when its transfer mode was not Buffered.
            // Otherwise the binding became a CustomBinding, and the first encoder found, text,
            // then MTOM, then binary, gets an unlimited string length.
            if (channelFactory.Endpoint.Binding is NetTcpBinding netTcpBinding)
            {
                netTcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            }
            else if (channelFactory.Endpoint.Binding is CustomBinding customBinding)
            {
                var textMessageEncodingBindingElement = customBinding.Elements.Find<TextMessageEncodingBindingElement>();
                if (textMessageEncodingBindingElement != null)
                {
                    textMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                }
                else
                {
                    var mtomMessageEncodingBindingElement = customBinding.Elements.Find<MtomMessageEncodingBindingElement>();
                    if (mtomMessageEncodingBindingElement != null)
                    {
                        mtomMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    }
                    else
                    {
                        var binaryMessageEncodingBindingElement = customBinding.Elements.Find<BinaryMessageEncodingBindingElement>();
                        if (binaryMessageEncodingBindingElement != null)
                        {
                            binaryMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        }
                    }
                }
            }

            return channelFactory.CreateChannel();
        }

        /// <summary>
        /// Runs the action on an existing client and leaves it open after success. On failure, a
        /// faulted channel is aborted because Close on it would throw, any other unclosed channel
        /// is closed, and the original exception is rethrown.
        /// </summary>
        public static async Task UsingServiceClient(ILanroLin4ServiceClient client, TimeSpan sendTimeout, string passwordHash,
            Func<ILanroLin4ServiceClient, Task> action)
        {
            try
            {
                await action(client);
            }
            catch (Exception)
            {
                IClientChannel serviceClient = client;

                if (serviceClient.State == CommunicationState.Faulted)
                {
                    serviceClient.Abort();
                }
                else if (serviceClient.State != CommunicationState.Closed)
                {
                    Log.Debug(client, $"Client Communication Status: {serviceClient.State}");
                    serviceClient.Close();
                }

                throw;
            }
        }

        public static async Task UsingMaintenanceServiceClient(MetadataSet metadata, string passwordHash, XmlRMDevice rmDevice,
            Func<ILanroLin4MaintenanceServiceClient, InstanceContext, XmlRMDevice, Task> action)
        {
            // Creates a new callback object per call; the action receives the context so it can
            // reach that callback and subscribe to UpdateStatusChanged.
            var context = new InstanceContext(new LanroLin4MaintenanceServiceCallback());

            var channelFactory = CreateDuplexChannelFactory<ILanroLin4MaintenanceServiceClient>(context, metadata);

            channelFactory.Credentials.UserName.UserName = "Administrator";
            channelFactory.Credentials.UserName.Password = DataContractCopier.GetDeepCopy(passwordHash);
            // A failure while raising the quota, such as a binding that is neither custom nor
            // NetTcpBinding, is only logged, and the call goes on with the default quota.
            try
            {
                if (channelFactory.Endpoint.Binding is CustomBinding customBinding)
                {
                    var textMessageEncodingBindingElement = customBinding.Elements.Find<TextMessageEncodingBindingElement>();
                    if (textMessageEncodingBindingElement != null)
                    {
                        textMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    }
                    else
                    {
                        var mtomMessageEncodingBindingElement = customBinding.Elements.Find<MtomMessageEncodingBindingElement>();
                        if (mtomMessageEncodingBindingElement != null)
                        {
                            mtomMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        }
                        else
                        {
                            var binaryMessageEncodingBindingElement = customBinding.Elements.Find<BinaryMessageEncodingBindingElement>();
                            if (binaryMessageEncodingBindingElement != null)
                            {
                                binaryMessageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                            }
                        }
                    }
                }
                else ((NetTcpBinding) channelFactory.Endpoint.Binding).ReaderQuotas.MaxStringContentLength = int.MaxValue;
            }
            catch (Exception ex)
            {
                Log.Warn(channelFactory, "Unable to set MaxStringContentLength", ex);
            }
            var client = channelFactory.CreateChannel();
            // A new channel is normally in the Created state, so this only logs it; WCF opens it
            // on the first operation.
            if (client.State != CommunicationState.Opened)
            {
                Log.Debug(typeof(VisuNetCCClient), $"client not open! It is {client.State}");
            }
            try
            {
                // On success both the channel and its factory are closed, unlike
                // UsingServiceClient, which leaves its client open.
                await action(client, context, rmDevice);
                client.Close();
                channelFactory.Close();

            }
            catch (Exception ex)
            {
                Log.Error(channelFactory, "Error during execute a action with the maintenance service.", ex);

                IClientChannel serviceClient = client;

                // Faulted objects are aborted, since closing them would throw; anything still open
                // is closed gracefully before the exception is rethrown.
                if (serviceClient.State == CommunicationState.Faulted)
                {
                    serviceClient.Abort();
                    channelFactory.Abort();
                }
                else if (serviceClient.State != CommunicationState.Closed)
                {
                    serviceClient.Close();
                    channelFactory.Close();
                }

                throw;
            }

        }

        /// <summary>
        /// Runs one action on a new upload channel and afterwards closes both the channel and its
        /// factory, with the same abort-or-close handling on failure.
        /// </summary>
        public static async Task UsingFileUploadServiceClient(MetadataSet metadata, TimeSpan sendTimeout,
            Func<ILanroLin5UploadServiceClient, Task> action)
        {
            // The cast on the next line requires the endpoint to still be a NetTcpBinding, which
            // GetEndpointForServiceInterface leaves only for non-buffered transfer; a
            // CustomBinding raises InvalidCastException before any channel exists.
            var channelFactory = CreateChannelFactory<ILanroLin5UploadServiceClient>(metadata);

            ((NetTcpBinding) channelFactory.Endpoint.Binding).ReaderQuotas.MaxStringContentLength = int.MaxValue;

            // Sets a ten-minute send timeout in place of the five-minute default, so a single send
            // may last up to ten minutes.
            channelFactory.Endpoint.Binding.SendTimeout = new TimeSpan(hours: 0, minutes: 10, seconds: 0);

            var client = channelFactory.CreateChannel();

            try
            {
                await action(client);

                client.Close();
                channelFactory.Close();

            }
            catch (Exception)
            {
                IClientChannel serviceClient = client;

                if (serviceClient.State == CommunicationState.Faulted)
                {
                    serviceClient.Abort();
                    channelFactory.Abort();
                }
                else if (serviceClient.State != CommunicationState.Closed)
                {
                    serviceClient.Close();
                    channelFactory.Close();
                }

                throw;
            }
        }
    }
}
