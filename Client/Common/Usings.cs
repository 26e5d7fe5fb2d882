// Common's paged pickers and event lookups page with the user service reference's PageUtil (the hotel service reference has none).
global using PageUtil = Model.UserService.PageUtil;
