// Stand-in for two rendering plug-ins (DigitalRuby) that only using lines name.
namespace DigitalRuby.SimpleLUT { }
namespace DigitalRuby.UberstormLightningBolt { }
