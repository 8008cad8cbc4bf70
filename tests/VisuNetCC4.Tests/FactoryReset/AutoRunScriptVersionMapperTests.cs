/*
 * Pins the builds at which factory-reset and shell versions move from autorun script 1.0.0 to
 * 1.1.0, and the two exceptions for versions that are too old or cannot be parsed.
 */
using System;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Helper;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class AutoRunScriptVersionMapperTests
    {
        [Fact]
        public void FactoryResetAfterBuild218UsesScript110()
        {
            Assert.Equal(new Version(1, 0, 0), AutoRunScriptVersionMapper.FromFactoryResetVersionToAutoRunScriptVersion("6.0.0.218"));
            Assert.Equal(new Version(1, 1, 0), AutoRunScriptVersionMapper.FromFactoryResetVersionToAutoRunScriptVersion("6.0.0.219"));
            Assert.Throws<AutoRunScriptVersionMapperNotCompatibleException>(() => AutoRunScriptVersionMapper.FromFactoryResetVersionToAutoRunScriptVersion("5.9.9.9"));
            Assert.Throws<AutoRunScriptVersionMapperParseVersionException>(() => AutoRunScriptVersionMapper.FromFactoryResetVersionToAutoRunScriptVersion("x"));
        }

        [Fact]
        public void ShellAfterBuild928UsesScript110()
        {
            // For the shell the cut falls between 928 and 929, and 927 is already refused, so 928
            // is the lowest shell build accepted at all.
            Assert.Equal(new Version(1, 0, 0), AutoRunScriptVersionMapper.FromShellVersionToAutoRunScriptVersion("5.3.0.928"));
            Assert.Equal(new Version(1, 1, 0), AutoRunScriptVersionMapper.FromShellVersionToAutoRunScriptVersion("5.3.0.929"));
            Assert.Throws<AutoRunScriptVersionMapperNotCompatibleException>(() => AutoRunScriptVersionMapper.FromShellVersionToAutoRunScriptVersion("5.3.0.927"));
            Assert.Throws<AutoRunScriptVersionMapperParseVersionException>(() => AutoRunScriptVersionMapper.FromShellVersionToAutoRunScriptVersion("x"));
        }
    }
}
