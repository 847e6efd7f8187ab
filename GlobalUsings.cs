// Joins the namespace that Unity's one-assembly build lets the game's files see without a using line.
global using uFrame.MVVM;
