// Base of the coin sprites drawn to the magnet (CoinMagnetSpriteObject).
public class CoinBaseSpriteObject : DHPoolSpriteObject
{
}
