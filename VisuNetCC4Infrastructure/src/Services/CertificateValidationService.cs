using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

namespace VisuNetCC4.Infrastructure.Services
{
    /// <summary>
    /// Checks the certificate a device's service presents. Devices sign their own certificates,
    /// so no chain is required; the certificate must be within its validity period.
    /// </summary>
    public class CertificateValidationService : X509CertificateValidator
    {
        public override void Validate(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new SecurityTokenValidationException("The device presented no certificate.");
            }

            var now = DateTime.Now;
            if (now < certificate.NotBefore || now > certificate.NotAfter)
            {
                throw new SecurityTokenValidationException("The device's certificate is not valid at this time.");
            }
        }
    }
}
