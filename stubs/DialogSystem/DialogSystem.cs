// Stand-in for the DialogSystem namespace that GameManager and LevelHelper import; they use none of
// its types, so the namespace alone.
namespace DialogSystem
{
}
