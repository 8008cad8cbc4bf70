/*
 * Defines the rules of InputValidationService.IsInputValid. Text of up to 512 characters,
 * including backslashes, spaces and hyphens, is accepted, and each kind of rejected input throws
 * its own exception rather than returning false.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class InputValidationServiceTests
    {
        [Fact]
        public void PlainTextUpToTheLimitIsValid()
        {
            Assert.True(InputValidationService.IsInputValid(@"\\server\share Panel-1"));
            // 512 characters is the limit and still passes, while 513 throws the max-length
            // exception.
            Assert.True(InputValidationService.IsInputValid(new string('a', 512)));
        }

        [Fact]
        public void NullXmlControlCharactersAndLongTextAreRejected()
        {
            Assert.Throws<InputValidationServiceNullException>(() => InputValidationService.IsInputValid(null));
            // Text that carries an XML declaration is refused as XML.
            Assert.Throws<InputValidationServiceXmlException>(() => InputValidationService.IsInputValid("<?xml version=\"1.0\"?><r>x</r>"));
            // Line breaks and the DEL character both count as command characters.
            Assert.Throws<InputValidationServiceCommandCharException>(() => InputValidationService.IsInputValid("a\r\nb"));
            Assert.Throws<InputValidationServiceCommandCharException>(() => InputValidationService.IsInputValid("a\u007fb"));
            Assert.Throws<InputValidationServiceMaxLengthException>(() => InputValidationService.IsInputValid(new string('a', 513)));
        }
    }
}
