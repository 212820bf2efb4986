namespace TormeRa.Tests
{
    public class StaticVarTests
    {
        [Fact]
        public void Smoke() { Assert.Equal(0, TormeRa.StaticVar.ClassStaticVar.ColonneEtichette); }
    }
}
