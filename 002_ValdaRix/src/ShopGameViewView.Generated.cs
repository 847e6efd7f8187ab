/*
 * Concrete shop view that takes all its behaviour from ShopGameViewViewBase unchanged.
 */
using uFrame.MVVM;



public class ShopGameView : ShopGameViewViewBase {
}
