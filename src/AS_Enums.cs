/// <summary>
///  Declares AS_LoginState data type. This is used to control the menu flow. All menus use this to determine
///  whether they are shown on screen or not and how the menu system reacts to user input.
/// </summary>
public enum AS_LoginState {
	// Before user has logged in, player gets prompt to login and store game or to play offline
	Idle = 0,
	// After login prompt, player provides name and password or quits game
	LoginPrompt,
	// When player is registering a new account, gets prompt to enter name, email and password
	Registering,
	// When player has forgotten their password
	RecoverPassword,
	// Player has successfully logged in, game menus are displayed
	LoginSuccessful,
	// We have this here to get number of states easily
	NUM_STATES
}
/// <summary>
///  Declares AS_MySQLFieldType data type. This is used when generating SQL tables for games
/// </summary>
public enum AS_MySQLFieldType {
    // Maps to NULL in MySQL
    UNSPECIFIED=0,
    // Maps to Bool in MySQL
    Bool=1,
    // Maps to Int in MySQL
    Int=2,
    // Maps to Float in MySQL
    Float=3,
    // Maps to Double in MySQL
    Double=4,
    // Maps to Varchar(10) in MySQL
    Varchar=5,
    // Maps to LONGTEXT in MySQL
    LongText=6
};
/// <summary>
///  Declares AS_PlayerClass data type, designers should expand on this based on how game works
/// </summary>
public enum AS_PlayerClass {
    // Warrior class selected
    Warrior=0,
    // Rogue class selected
    Rogue=1,
    // Mage class selected
    Mage=2,
    // Priest class selected
    Priest=3
};
