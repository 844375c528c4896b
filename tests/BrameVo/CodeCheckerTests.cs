/*
 * Checks the character rules of CodeChecker. File names accept spaces, brackets and #, and refuse
 * a slash, non-ASCII letters and null. Tag text refuses control characters such as tab, and genre
 * text refuses a slash but accepts &, brackets and underscore.
 */
using BrameVo;
using Xunit;

namespace RENNORIO.Tests.BrameVoTests
{
    public class CodeCheckerTests
    {
        [Fact]
        public void FileNameRuleRefusesLettersOutsideItsSet()
        {
            Assert.True(CodeChecker.IsFileNameCodeOnly("My Song (Remix) #1.mp3"));
            Assert.False(CodeChecker.IsFileNameCodeOnly("a/b.mp3"));
            Assert.False(CodeChecker.IsFileNameCodeOnly("caf\u00e9.mp3"));
            Assert.False(CodeChecker.IsFileNameCodeOnly(null));
        }

        [Fact]
        public void TagRulesRefuseControlAndNonAsciiCharacters()
        {
            Assert.True(CodeChecker.IsMetaCodeOnly("Artist ~ Name!"));
            Assert.False(CodeChecker.IsMetaCodeOnly("tab\there"));
            Assert.True(CodeChecker.IsGenreCodeOnly("Rock & Roll (Live)_2"));
            Assert.False(CodeChecker.IsGenreCodeOnly("Rock/Pop"));
        }
    }
}
